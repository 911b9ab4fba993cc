/*
 * Covers the view with a 20 by 10 quad parented to this object and fades its material's alpha. The
 * colour is static, so the alpha reached before a scene load carries into the next scene, where
 * Start builds a new quad and fades in from that value over one second. Each fade stops any
 * running fade first, so only the latest target applies.
 */
using System.Collections;
using UnityEngine;

public class ScreenFader : MonoBehaviour
{
	private static Color color = new Color(0f, 0f, 0f, 1f);
	
	private GameObject screenFadeSprite;
	private MeshRenderer meshRenderer;
	
	void Start ()
	{
		InitScene();
	}
	
	void InitScene ()
	{
		// Because it's a new scene, we need to create a new material because the old one deconstructed when the old scene unloaded
		Material screenFadeMaterial = new Material(Shader.Find("Transparent/Diffuse"));
		screenFadeMaterial.color = color;
		
		screenFadeSprite = new GameObject("ScreenFadeSprite");
		MeshFilter meshFilter = screenFadeSprite.AddComponent<MeshFilter>();
		meshRenderer = screenFadeSprite.AddComponent<MeshRenderer>();
		screenFadeSprite.transform.parent = transform;
		screenFadeSprite.transform.localPosition = Vector3.forward * 0.5f;
		screenFadeSprite.layer = LayerMask.NameToLayer("ScreenFader");
		
		meshRenderer.material = screenFadeMaterial;
		meshFilter.mesh = CreateQuad(20f, 10f);
		
		FadeIn(1f);
	}
	
	public void FadeIn (float time)
	{
		StopAllCoroutines();
		StartCoroutine(FadeTo(0f, time));
	}
	
	public void FadeOut (float time)
	{
		StopAllCoroutines();
		StartCoroutine(FadeTo(1f, time));
	}
	
	public void FadeIn (float time, Color newColor)
	{
		StopAllCoroutines();
		// Replaces alpha too, so this fade in starts from newColor's alpha.
		color = newColor;
		StartCoroutine(FadeTo(0f, time));
	}
	
	public void FadeOut (float time, Color newColor)
	{
		StopAllCoroutines();
		// Keeps the current alpha so the fade out continues from where it is.
		color.r = newColor.r;
		color.g = newColor.g;
		color.b = newColor.b;
		StartCoroutine(FadeTo(1f, time));
	}
	
	IEnumerator FadeTo (float alpha, float time)
	{
		// For example, time 0.5 gives 2 alpha per second, 0.04 per frame at 50 fps, reaching the
		// target in about 25 frames.
		float speed = 1f / time;
		while (color.a != alpha) {
			color.a = Mathf.MoveTowards(color.a, alpha, Time.deltaTime * speed);
			meshRenderer.material.color = color;
			yield return null;
		}
	}
	
	Mesh CreateQuad (float width, float height)
	{
		Mesh mesh = new Mesh();
		
		float hw = width / 2f;
		float hh = height / 2f;
		Vector3[] vertices = new Vector3[4];
		// Vertices run clockwise from top-left around the origin; triangles 0-1-2 and 2-3-0 cover
		// the quad.
		vertices[0] = new Vector3(-hw, hh, 0f);
		vertices[1] = new Vector3(hw, hh, 0f);
		vertices[2] = new Vector3(hw, -hh, 0f);
		vertices[3] = new Vector3(-hw, -hh, 0f);
		
		int[] tri = new int[6];
		tri[0] = 0;
		tri[1] = 1;
		tri[2] = 2;
		
		tri[3] = 2;
		tri[4] = 3;
		tri[5] = 0;
		
		Vector2[] uv = new Vector2[4];
		uv[0] = new Vector2(0, 0);
		uv[1] = new Vector2(1, 0);
		uv[2] = new Vector2(1, 1);
		uv[3] = new Vector2(0, 1);
		
		mesh.vertices = vertices;
		mesh.triangles = tri;
		mesh.uv = uv;
		
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();
		mesh.Optimize();
		
		return mesh;
	}
}
