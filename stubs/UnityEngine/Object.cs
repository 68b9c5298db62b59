// Stand-in for the Unity engine, which loads these scripts and cannot be had here: objects,
// components and the transform hierarchy, with only the members that the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {

		private string m_name;
		internal bool m_destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null) && !o.m_destroyed;
		}

		/// <summary>
		/// Only a GameObject can be cloned in this stub, Awake is never sent, and fields pointing
		/// into the original still point there. Unity also clones components and remaps such
		/// references to the copy.
		/// </summary>
		public static Object Instantiate(Object original) {
			var source = ((GameObject)original).transform;
			var go = source.gameObject.Clone();
			go.name = original.name + "(Clone)";
			go.transform.position = source.position;
			go.transform.rotation = source.rotation;
			foreach (var c in go.Tree().Where(c => c.live).ToList()) {
				Host.Send(c, "OnEnable");
			}
			return go;
		}

		/// <summary>
		/// Destruction is immediate: the object tests false and leaves its parent at once, where
		/// Unity waits until the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) {
			var go = (GameObject)obj;
			GameObject.Change(go, () => {
				foreach (var t in go.Tree().OfType<Transform>()) {
					t.gameObject.m_destroyed = true;
				}
				if (go.transform.m_parent) {
					go.transform.m_parent.m_children.Remove(go.transform);
				}
			});
		}
	}

	public sealed class GameObject : Object {

		internal static List<GameObject> m_all = new List<GameObject>();
		internal List<Component> m_components = new List<Component>();
		internal bool m_active = true;
		public string tag = "Untagged";

		public GameObject(string name) {
			this.name = name;
			m_all.Add(this);
			AddComponent<Transform>();
		}

		public Transform transform { get { return (Transform)m_components[0]; } }
		public bool active { get { return m_active; } }
		public bool activeInHierarchy { get { return m_active && !m_destroyed && (!transform.m_parent || transform.m_parent.gameObject.activeInHierarchy); } }

		public static GameObject Find(string name) {
			return m_all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public T GetComponent<T>() where T : Component {
			return m_components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			m_components.Add(c);
			if (c.live) {
				Host.Send(c, "OnEnable");
			}
			return c;
		}

		public void SetActiveRecursively(bool state) {
			Change(this, () => {
				foreach (var t in Tree().OfType<Transform>()) {
					t.gameObject.m_active = state;
				}
			});
		}

		internal IEnumerable<Component> Tree() {
			return m_components.Concat(transform.m_children.SelectMany(t => t.gameObject.Tree()));
		}

		internal GameObject Clone() {
			var go = new GameObject(name) { tag = tag, m_active = m_active };
			go.m_components = m_components.Select(c => c.Copy(go)).ToList();
			return go;
		}

		// Sends OnDisable and OnEnable to the components below root that the change stops or starts.
		internal static void Change(GameObject root, Action change) {
			var before = root.Tree().Where(c => c.live).ToList();
			change();
			var after = root.Tree().Where(c => c.live).ToList();
			foreach (var c in before.Except(after)) {
				Host.Send(c, "OnDisable");
			}
			foreach (var c in after.Except(before)) {
				Host.Send(c, "OnEnable");
			}
		}
	}

	public class Component : Object {

		internal bool m_started;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal bool live { get { return gameObject.activeInHierarchy && (!(this is Behaviour) || ((Behaviour)this).enabled); } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		internal virtual Component Copy(GameObject go) {
			var c = (Component)MemberwiseClone();
			c.gameObject = go;
			c.m_started = false;
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public RequireComponent(Type type) {
		}
	}

	public sealed class Transform : Component {

		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>
		/// Parent scale is not applied, unlike Unity, so a child of a scaled object sits at its
		/// local offset turned only by the parent's rotation.
		/// </summary>
		public Vector3 position {
			get { return m_parent ? m_parent.position + m_parent.rotation * localPosition : localPosition; }
			set { localPosition = m_parent ? Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position) : value; }
		}

		public Quaternion rotation {
			get { return m_parent ? m_parent.rotation * localRotation : localRotation; }
			set { localRotation = m_parent ? Quaternion.Inverse(m_parent.rotation) * value : value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// Keeps the world position and rotation, as Unity does.
		public Transform parent {
			get { return m_parent; }
			set {
				var p = position;
				var r = rotation;
				GameObject.Change(gameObject, () => {
					if (m_parent) {
						m_parent.m_children.Remove(this);
					}
					m_parent = value;
					if (value) {
						value.m_children.Add(this);
					}
				});
				position = p;
				rotation = r;
			}
		}

		public int GetChildCount() {
			return m_children.Count;
		}

		public Transform GetChild(int index) {
			return m_children[index];
		}

		/// <summary>
		/// Includes components on inactive objects, which Unity leaves out unless asked.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component {
			return gameObject.Tree().OfType<T>().ToArray();
		}

		internal override Component Copy(GameObject go) {
			var t = (Transform)base.Copy(go);
			t.m_parent = null;
			t.m_children = m_children.Select(c => c.gameObject.Clone().transform).ToList();
			foreach (var c in t.m_children) {
				c.m_parent = t;
			}
			return t;
		}
	}
}
