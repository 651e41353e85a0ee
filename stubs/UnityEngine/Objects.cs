// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, Behaviour and
// MonoBehaviour, with only the members the scripts and the host call. Messages, the frame and coroutines
// are run by Engine (Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		/// <summary>
		/// False for null and for a destroyed object, as in the engine.
		/// </summary>
		public static implicit operator bool(Object o) {
			return (object)o != null && !o.destroyed;
		}

		public static void Destroy(Object o) {
			if (o) Engine.Destroy(o);
		}

		public static void DontDestroyOnLoad(Object o) {
			GameObject g = o as GameObject ?? ((Component)o).gameObject;
			g.keep = true;
		}

		/// <summary>
		/// The returned array's element type is the asked type, so "as Panel[]" works.
		/// </summary>
		public static Object[] FindSceneObjectsOfType(Type type) {
			Component[] found = Engine.components.Where(type.IsInstanceOfType).ToArray();
			Array result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}

		public override string ToString() {
			return name;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool keep;

		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// This object's components of the type, then its descendants', depth first.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component {
			return Tree().SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		internal IEnumerable<GameObject> Tree() {
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (GameObject g in child.gameObject.Tree())
					yield return g;
		}

		public void SendMessage(string methodName, object value = null) {
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				Engine.Send(b, methodName, value);
		}

		public void BroadcastMessage(string methodName) {
			foreach (GameObject g in Tree().ToArray())
				g.SendMessage(methodName);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.objects.Where(g => g.tag == tag).ToArray();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }
		public AudioSource audio { get { return gameObject.audio; } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component {
			return gameObject.GetComponentsInChildren<T>();
		}

		public void SendMessage(string methodName, object value = null) {
			gameObject.SendMessage(methodName, value);
		}

		public void BroadcastMessage(string methodName) {
			gameObject.BroadcastMessage(methodName);
		}
	}

	/// <summary>
	/// World position and angles only; a parent does not move its children.
	/// </summary>
	public class Transform : Component {
		Transform mParent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position;
		public Vector3 eulerAngles;

		public Transform parent {
			get { return mParent; }
			set {
				if (mParent != null) mParent.children.Remove(this);
				mParent = value;
				if (value != null) value.children.Add(this);
			}
		}
	}

	public class Behaviour : Component {
		bool mEnabled = true;
		internal bool awake, started;

		/// <summary>
		/// Once awake, a MonoBehaviour gets OnEnable or OnDisable when this changes.
		/// </summary>
		public bool enabled {
			get { return mEnabled; }
			set {
				if (mEnabled == value) return;
				mEnabled = value;
				if (awake) Engine.Send(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			return Engine.StartCoroutine(this, routine);
		}

		/// <summary>
		/// Calls the method of that name; one that returns IEnumerator runs as a coroutine.
		/// </summary>
		public Coroutine StartCoroutine(string methodName, object value = null) {
			return Engine.Send(this, methodName, value);
		}

		public void StopAllCoroutines() {
			Engine.StopCoroutines(this);
		}

		public void Invoke(string methodName, float time) {
			Engine.Invoke(this, methodName, time);
		}
	}
}
