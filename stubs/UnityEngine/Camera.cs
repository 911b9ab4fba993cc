// Stands in for the Unity engine: an orthographic camera looking along z at a 1280 x 720 screen, 72 pixels a unit.
namespace UnityEngine {
	public class Camera : Component {
		const float width = 1280f, height = 720f, pixelsPerUnit = 72f;

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach (GameObject gameObject in Host.objects) {
					if (gameObject.tag == "MainCamera" && gameObject.activeInHierarchy && gameObject.GetComponent<Camera>() != null) {
						return gameObject.GetComponent<Camera>();
					}
				}
				return null;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 offset = position - transform.position;
			return new Vector3(offset.x * pixelsPerUnit + width / 2, offset.y * pixelsPerUnit + height / 2, offset.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			return transform.position + new Vector3((position.x - width / 2) / pixelsPerUnit, (position.y - height / 2) / pixelsPerUnit, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position) {
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward);
		}
	}
}
