/*
 * Checks the program's geometry and part helpers, mostly outside a running level. These are the
 * quadratic Bezier control point, Triangulate on convex and concave outlines of both windings, the
 * closed mesh an Entity builds from points, text wrapping, LayerData lookups by height, the
 * SpriteAnimator's play rules and frame messages, and CharacterDatabase lookup. Animator builds a
 * level holding one animated object for the animator tests.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class PartsTests {
	/// <summary>
	/// A 4 by 4 square with a notch cut down to (2, 1) from the top edge. Its area is 16 minus the
	/// notch's 6, which is 10.
	/// </summary>
	static readonly Vector3[] arrow = { new Vector3(0f, 0f), new Vector3(4f, 0f), new Vector3(4f, 4f), new Vector3(2f, 1f), new Vector3(0f, 4f) };

	[Fact]
	public void ABezierControlMakesTheCurvePassThroughTheGivenPoint() {
		Vector3 to = new Vector3(2f, 0f, 0f);
		// For a quadratic curve B(0.5) = 0.25·a + 0.5·c + 0.25·b, so a control of 2·p − (a + b)/2
		// makes it pass through p. Here that is (2, 2, 2) − (1, 0, 0) = (1, 2, 2).
		Vector3 control = Bezier.Control(Vector3.zero, to, Vector3.one);
		Assert.Equal(new Vector3(1f, 2f, 2f), control);
		Assert.Equal(Vector3.one, Bezier.Curve(Vector3.zero, control, to, 0.5f));
		Assert.Equal(to, Bezier.Curve(Vector3.zero, control, to, 1f));
	}

	/// <summary>Twice the signed area; negative is clockwise.</summary>
	static float Area(Vector3 a, Vector3 b, Vector3 c) {
		return Vector3.Cross(b - a, c - a).z;
	}

	[Fact]
	public void TriangulateFillsConvexAndConcavePolygonsWithClockwiseTrianglesEitherWinding() {
		var square = new List<Vector3> { Vector3.zero, Vector3.right, new Vector3(1f, 1f), Vector3.up };
		foreach (List<Vector3> points in new[] { square, arrow.ToList() }) {
			// The signed fan from point 0 adds up to twice the area even for the concave arrow.
			// Its terms are 16, −4 and 8, giving 20; the square gives 2.
			float area = Mathf.Abs(Enumerable.Range(1, points.Count - 2).Sum(i => Area(points[0], points[i], points[i + 1])));
			// The list is reversed after each pass, so the second pass sees the opposite winding
			// and the list ends as it began.
			for (int winding = 0; winding < 2; winding++, points.Reverse()) {
				int[] triangles = Triangulate.Points(points);
				// A polygon of n points needs n − 2 triangles of three indices each: 9 for the
				// arrow.
				Assert.Equal((points.Count - 2) * 3, triangles.Length);
				float[] areas = Enumerable.Range(0, points.Count - 2).Select(i => Area(points[triangles[i * 3]], points[triangles[i * 3 + 1]], points[triangles[i * 3 + 2]])).ToArray();
				Assert.All(areas, a => Assert.True(a < 0f));
				// Every triangle is clockwise, and their twice-areas sum to minus the polygon's
				// (−20 for the arrow). No triangle is flipped, and the total matches the outline's
				// area.
				Assert.Equal(-area, areas.Sum(), 4);
			}
		}
	}

	[Fact]
	public void AnEntityWithPointsGetsAClosedMeshEitherWinding() {
		var rocks = new List<Entity>();
		Level.Load(() => {
			Level.Basic();
			foreach (Vector3[] points in new[] { arrow, arrow.Reverse().ToArray() }) {
				// The size is zero because the shape comes from points, not from the box.
				Entity rock = Program.Box("Rock", Entity.Type.Obstruction, new Vector3(8f, 0f, 0f), 0f, 0f);
				rock.points = points;
				rocks.Add(rock);
			}
		});
		foreach (Entity rock in rocks) {
			Assert.NotNull(rock.GetComponent<MeshCollider>());
			Mesh mesh = rock.GetComponent<MeshFilter>().mesh;
			// Twice the arrow's 5 points.
			Assert.Equal(10, mesh.vertices.Length);
			int[] t = mesh.triangles;
			// Each index i gives the directed edge to the next corner of its own triangle. i / 3 *
			// 3 is the triangle's first index, and (i + 1) % 3 wraps 2 back to 0.
			var edges = Enumerable.Range(0, t.Length).Select(i => (t[i], t[i / 3 * 3 + (i + 1) % 3])).ToList();
			Assert.Equal(edges.Count, edges.Distinct().Count());
			// No directed edge repeats, and each has its reverse, so every edge is shared by
			// exactly two faces with opposite directions. That makes the mesh closed and
			// consistently wound.
			Assert.All(edges, e => Assert.Contains((e.Item2, e.Item1), edges));
		}
	}

	[Fact]
	public void AWordBubbleWrapsItsText() {
		Level.Load(() => Level.Basic());
		WordBubble bubble = Global.CreateWordBubble(Vector3.zero, "Follow the street east and keep going.", null, 1);
		Level.Frames(90);
		// Once the text is shown after 90 frames, it breaks after "east".
		Assert.Equal("Follow the street east\nand keep going.", bubble.textMesh.text);
		// With width 9, "one two" (7) fits, but adding " three" would make 13, so it breaks.
		// "extraordinarily" (15) keeps a line of its own unsplit. The existing newline stays, and
		// "four five" is exactly 9.
		Assert.Equal("one two\nthree\nextraordinarily\nfour five", Util.WrapText("one two three extraordinarily\nfour five", 9));
	}

	[Fact]
	public void LayerDataGivesTheZAndOrderOfTheLayerAHeightIsIn() {
		LayerData layers = new GameObject("Layers").AddComponent<LayerData>();
		layers.layerEntries = new[] {
			new LayerData.LayerEntry { minY = 0f, maxY = 2f, spriteZ = 1f, orderInLayer = 5 },
			new LayerData.LayerEntry { minY = 2f, maxY = 4f, spriteZ = 3f, orderInLayer = 7 } };
		Assert.Equal(1f, layers.GetSpriteZ(1f));
		Assert.Equal(7, layers.GetOrderInLayer(3f));
		// Height 2 is the first entry's max and the second's min, yet it matches neither. Both
		// ends of a range are exclusive here, and a height in no entry gives 0.
		Assert.Equal(0f, layers.GetSpriteZ(2f));
		// Height 4 is the second entry's max, so it too falls outside and gives order 0.
		Assert.Equal(0, layers.GetOrderInLayer(4f));
	}

	/// <summary>
	/// Receives the OnStep message named in the Walk animation and counts it.
	/// </summary>
	class Steps : MonoBehaviour {
		public int count;

		void OnStep() {
			count++;
		}
	}

	static SpriteAnimator Animator() {
		SpriteAnimator animator = null;
		Level.Load(() => {
			GameObject thing = new GameObject("Thing");
			thing.AddComponent<Steps>();
			animator = Program.Animate(thing, Program.Animation("Walk", 4, 12f, true, "OnStep", 2), Program.Animation("Run", 16, 20f, true), Program.Animation("Hop", 3, 12f, false));
		});
		return animator;
	}

	static int Shown(SpriteAnimator animator) {
		Sprite sprite = animator.GetComponentInChildren<SpriteRenderer>().sprite;
		// Gives -1 if the shown sprite is not one of the current animation's frames.
		return System.Array.FindIndex(animator.currentAnimation.frames, frame => frame.sprite == sprite);
	}

	[Fact]
	public void TheAnimatorPlaysLoopsForcesAndSendsFrameMessages() {
		SpriteAnimator animator = Animator();
		Steps steps = animator.GetComponent<Steps>();
		animator.Play("Walk");
		Level.Frames(12);
		Assert.Equal(2, Shown(animator));
		// Playing the animation that is already playing keeps its frame and changes only the loop
		// flag.
		animator.Play("Walk", false);
		Assert.False(animator.loop);
		animator.Play("Walk");
		Assert.True(animator.loop);
		Assert.Equal(2, Shown(animator));
		Level.Frames(11);
		// Eleven more frames carry the looping Walk round past its last frame back to 0.
		Assert.Equal(0, Shown(animator));
		Assert.Equal(3, steps.count);
		animator.ForcePlay("Walk");
		// ForcePlay restarts even the animation already playing, and that sends one more OnStep.
		Assert.Equal(4, steps.count);
		animator.Play("Hop");
		Level.Frames(20);
		Assert.False(animator.playing);
		// Hop does not loop, so after 20 frames it has stopped on its last frame, index 2.
		Assert.Equal(2, Shown(animator));
		animator.Play("Nope");
		// An unknown name leaves the current animation as it was.
		Assert.Equal("Hop", animator.currentAnimation.name);
	}

	[Fact]
	public void TheAnimatorSlipsFromOneCycleIntoAnotherAndFlips() {
		SpriteAnimator animator = Animator();
		animator.Play("Walk");
		// Walk is playing, as the third argument asks, so Run starts at frame 13 instead of 0.
		animator.SlipPlay("Run", 13, "Walk");
		Assert.Equal("Run", animator.currentAnimation.name);
		Assert.Equal(13, Shown(animator));
		animator.SlipPlay("Walk", 3, "Hop");
		// Hop is not the animation playing, so Walk starts from its first frame.
		Assert.Equal(0, Shown(animator));
		animator.FlipTo(-1f);
		animator.FlipTo(0f);
		// A direction of 0 keeps the last facing rather than setting one.
		Assert.Equal(-1f, animator.GetFacing());
		animator.FlipTo(Vector3.right);
		Assert.Equal(1f, animator.GetFacing());
	}

	[Fact]
	public void TheCharacterDatabaseFindsByNameOrGivesNull() {
		CharacterDatabase database = new GameObject("Database").AddComponent<CharacterDatabase>();
		database.characterDatas = new[] { new CharacterDatabase.CharacterData { name = "Mia", location = "Street" } };
		Assert.Equal("Street", database.GetCharacterData("Mia").location);
		// A name with no entry gives null rather than throwing.
		Assert.Null(database.GetCharacterData("Bo"));
	}
}
