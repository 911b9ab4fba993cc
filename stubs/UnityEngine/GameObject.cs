// Stands in for the Unity engine: a scene object holding a Transform and components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool dontDestroyOnLoad;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) {
			this.name = name;
			activeSelf = true;
			Host.objects.Add(this);
			Attach(new Transform(), false);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get; internal set; }
		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// SetActive only sets the flag and wakes sleeping behaviours; no OnEnable or OnDisable is
		/// sent, unlike Unity, which sends them when the object's active state changes.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
			if (value) {
				Host.Wake(this);
			}
		}

		/// <summary>
		/// Fills null public arrays and [Serializable] class fields as the serializer would, then wakes
		/// the component if its object is active.
		/// </summary>
		public T AddComponent<T>() where T : Component {
			T component = (T)Activator.CreateInstance(typeof(T));
			Fill(component);
			return (T)Attach(component, true);
		}

		internal Component Attach(Component component, bool wake) {
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour) {
				Host.behaviours.Add((MonoBehaviour)component);
				if (wake) {
					Host.Wake(component);
				}
			}
			return component;
		}

		static void Fill(object target) {
			foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				if (field.GetValue(target) == null) {
					if (field.FieldType.IsArray) {
						field.SetValue(target, Array.CreateInstance(field.FieldType.GetElementType(), 0));
					} else if (IsSerializableClass(field.FieldType)) {
						object value = Activator.CreateInstance(field.FieldType);
						Fill(value);
						field.SetValue(target, value);
					}
				}
			}
		}

		public T GetComponent<T>() where T : class {
			foreach (Component component in components) {
				if (component is T) {
					return component as T;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() where T : class {
			var found = new List<T>();
			foreach (Component component in components) {
				if (component is T) {
					found.Add(component as T);
				}
			}
			return found.ToArray();
		}

		/// <summary>Itself first, then its children depth first; inactive objects are passed over.</summary>
		public T GetComponentInChildren<T>() where T : class {
			if (!activeInHierarchy) {
				return null;
			}
			T found = GetComponent<T>();
			foreach (Transform child in transform.children) {
				if (found != null) {
					break;
				}
				found = child.gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		/// <summary>Calls the method of that name, private ones too, on every behaviour of this object.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			Require(Receive(methodName, value), methodName, options);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			for (Transform t = transform; t != null; t = t.parent) {
				received |= t.gameObject.Receive(methodName, value);
			}
			Require(received, methodName, options);
		}

		static void Require(bool received, string methodName, SendMessageOptions options) {
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		bool Receive(string methodName, object value) {
			bool received = false;
			foreach (Component component in components.ToArray()) {
				received |= component is MonoBehaviour && Host.Call((MonoBehaviour)component, methodName, value);
			}
			return received;
		}
	}
}
