// Stands in for the Unity engine: the base of everything in a scene; a destroyed one equals null.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string objectName;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull(Object o) {
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) {
			return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Equals is plain reference equality, so a destroyed object does not equal null through
		/// it, unlike Unity, whose Equals treats a destroyed object as null, as == does.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives the bare name, unlike Unity, which adds the type in brackets after it.
		/// </summary>
		public override string ToString() { return name; }

		/// <summary>Takes effect at the end of the frame, or the first one t seconds on.</summary>
		public static void Destroy(Object obj, float t = 0f) {
			Host.Destroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
			gameObject.dontDestroyOnLoad = true;
		}

		public static Object FindObjectOfType(Type type) {
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>Components of that type on active objects, in the order the objects were made.</summary>
		public static Object[] FindObjectsOfType(Type type) {
			var found = new List<Object>();
			foreach (GameObject gameObject in Host.objects) {
				if (gameObject.activeInHierarchy) {
					found.AddRange(gameObject.components.FindAll(component => type.IsInstanceOfType(component)));
				}
			}
			return found.ToArray();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Object copy = Instantiate(original);
			GameObject gameObject = copy as GameObject;
			Transform transform = gameObject != null ? gameObject.transform : ((Component)copy).transform;
			transform.position = position;
			transform.rotation = rotation;
			return copy;
		}

		/// <summary>
		/// Copies the object with its children and components; references into the original point into
		/// the copy. An inactive root is taken for a prefab and gives an active copy.
		/// </summary>
		public static Object Instantiate(Object original) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, null, map);
			foreach (var pair in map) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			copy.name = source.name + "(Clone)";
			if (source.transform.parent == null && !source.activeSelf) {
				copy.activeSelf = true;
			}
			Host.Wake(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			var copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelf = source.activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.Attach(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component component in source.components) {
				if (!(component is Transform)) {
					map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()), false);
				}
			}
			foreach (Transform child in source.transform.children) {
				CloneTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		/// <summary>
		/// Only public fields are copied here, and none is left out for NonSerialized, unlike
		/// Unity's Instantiate, which also copies private fields marked SerializeField and passes
		/// over public ones marked NonSerialized.
		/// </summary>
		static void CopyFields(object source, object copy, Dictionary<Object, Object> map) {
			for (Type type = source.GetType(); type != typeof(Component) && type != typeof(object); type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
					if (!typeof(Delegate).IsAssignableFrom(field.FieldType)) {
						field.SetValue(copy, CloneValue(field.GetValue(source), map));
					}
				}
			}
		}

		static object CloneValue(object value, Dictionary<Object, Object> map) {
			Object unityObject = value as Object;
			if (!ReferenceEquals(unityObject, null)) {
				Object mapped;
				return map.TryGetValue(unityObject, out mapped) ? mapped : value;
			}
			Array array = value as Array;
			if (array != null) {
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) {
					copy.SetValue(CloneValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			if (value != null && IsSerializableClass(value.GetType())) {
				object copy = Activator.CreateInstance(value.GetType());
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}

		internal static bool IsSerializableClass(Type type) {
			return type.IsClass && type != typeof(string) && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false);
		}
	}
}
