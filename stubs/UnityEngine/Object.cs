// Stand-in for the game engine's object model (UnityEngine): objects, game objects, components,
// scripts and transforms, with the script event functions called by name as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		string objectName;
		internal bool isDestroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = ReferenceEquals(a, null) || a.isDestroyed;
			bool bNull = ReferenceEquals(b, null) || b.isDestroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return o != null;
		}

		public override bool Equals(object other) {
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public override string ToString() {
			return name + " (" + GetType().Name + ")";
		}

		/// <summary>Destroyed at the end of the frame: a game object with its children, or one component.</summary>
		public static void Destroy(Object obj) {
			if (obj != null) Engine.destroyQueue.Add(obj);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original as GameObject;
			// Only the root's own components are copied here, while Unity's Instantiate clones the
			// whole child hierarchy.
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.tag = source.tag;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				Component clone = (Component)c.MemberwiseCloneComponent();
				copy.Attach(clone);
			}
			return copy;
		}

		/// <summary>The first component of that type (or a subclass) on an active object; never makes one.</summary>
		public static Object FindObjectOfType(Type type) {
			foreach (GameObject go in Engine.objects.ToList()) {
				if (!go.active || go.isDestroyed) continue;
				foreach (Component c in go.components) {
					if (type.IsInstanceOfType(c) && !c.isDestroyed) return c;
				}
			}
			return null;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool isActive = true;
		internal bool inScene;
		Transform myTransform;

		public string tag = "Untagged";

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) : this(name, true) {
		}

		internal GameObject(string name, bool inScene) {
			this.name = name;
			this.inScene = inScene;
			myTransform = new Transform();
			Attach(myTransform);
			if (inScene) Engine.objects.Add(this);
		}

		public Transform transform { get { return myTransform; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public bool active {
			get { return isActive; }
			set {
				if (isActive == value) return;
				isActive = value;
				foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList()) {
					if (value) script.Wake();
					else if (script.enabled) Engine.Call(script, "OnDisable");
				}
			}
		}

		public void SetActiveRecursively(bool state) {
			active = state;
			foreach (Transform child in transform.children.ToList()) child.gameObject.SetActiveRecursively(state);
		}

		internal void Attach(Component c) {
			c.owner = this;
			c.name = name;
			components.Add(c);
			MonoBehaviour script = c as MonoBehaviour;
			if (script != null && isActive && inScene) script.Wake();
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			Attach(c);
			return c;
		}

		internal Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			return c;
		}

		/// <summary>The component, added first (with its Awake) when the object has none.</summary>
		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) {
				if (c is T && !c.isDestroyed) return (T)c;
			}
			// Unity's GetComponent returns null when the object lacks the component.
			Type make = typeof(T) == typeof(Renderer) ? typeof(MeshRenderer) : typeof(T) == typeof(Collider) ? typeof(BoxCollider) : typeof(T);
			return (T)AddComponent(make);
		}

		public Component GetComponent(string typeName) {
			return components.FirstOrDefault(c => c.GetType().Name == typeName && !c.isDestroyed);
		}

		public T GetComponentInChildren<T>() where T : Component {
			T found = GetComponentsInChildren<T>().FirstOrDefault();
			// If no child has one, this falls back to GetComponent, which adds the component,
			// where Unity returns null.
			return found != null ? found : GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component {
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive) where T : Component {
			if (!includeInactive && !isActive) return;
			found.AddRange(components.OfType<T>().Where(c => !c.isDestroyed));
			foreach (Transform child in transform.children) child.gameObject.Collect(found, includeInactive);
		}

		/// <summary>Calls the method on every script of this object.</summary>
		public void SendMessage(string methodName, object value = null) {
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList()) {
				if (value == null) Engine.Call(script, methodName);
				else Engine.Call(script, methodName, value);
			}
		}

		public static GameObject Find(string path) {
			return Engine.Find(path);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			GameObject found = Engine.objects.FirstOrDefault(go => go.tag == tag && !go.isDestroyed);
			// Where Unity returns null for a tag no object has, this makes a new object with that
			// name and tag.
			if (found == null) {
				found = new GameObject(tag);
				found.tag = tag;
			}
			return found;
		}

		internal string Path() {
			return transform.parent == null ? name : transform.parent.gameObject.Path() + "/" + name;
		}
	}

	public class Component : Object {
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public Component GetComponent(string typeName) { return owner.GetComponent(typeName); }
		public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return owner.GetComponentsInChildren<T>(includeInactive); }

		internal object MemberwiseCloneComponent() {
			Component c = (Component)MemberwiseClone();
			c.isDestroyed = false;
			MonoBehaviour script = c as MonoBehaviour;
			if (script != null) script.awoken = script.started = false;
			return c;
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public virtual bool enabled {
			get { return isEnabled; }
			set { isEnabled = value; }
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		internal void Wake() {
			if (!awoken) {
				awoken = true;
				Engine.Call(this, "Awake");
			}
			if (enabled && gameObject.active) Engine.Call(this, "OnEnable");
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine co = new Coroutine(this, routine);
			co.Step();
			if (!co.done) Engine.coroutines.Add(co);
			return co;
		}

		public void StopAllCoroutines() {
			foreach (Coroutine co in Engine.coroutines) {
				if (co.owner == this) co.done = true;
			}
		}
	}

	public class Transform : Component {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Vector3 position {
			// Only the parent's position is added here: parent rotation and scale are ignored,
			// unlike Unity.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Matrix4x4 localToWorldMatrix {
			get { return Matrix4x4.TRS(position, rotation, localScale); }
		}
	}
}
