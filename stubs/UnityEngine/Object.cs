// Stand-in of Unity (not the engine): Object, GameObject, components and the transform hierarchy,
// with Unity's life cycle (Awake and OnEnable inside AddComponent and Instantiate, Start before the first
// frame, Destroy at the end of the frame) as far as the game relies on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		internal string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && this == null; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original); }
		public static void Destroy(Object obj) { PlayerLoop.QueueDestroy(obj); }
		public static void DestroyImmediate(Object obj) { PlayerLoop.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target is Component c ? c.gameObject : target as GameObject;
			if (go != null && go.transform.parent == null) SceneManagement.SceneManager.MoveToDontDestroy(go);
		}
		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).OfType<T>().FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var go in SceneManagement.SceneManager.LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				found.AddRange(go.components.Where(type.IsInstanceOfType));
			}
			return found.ToArray();
		}
	}

	public class ScriptableObject : Object
	{
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		internal bool enabledCalled;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb && m_GameObject.IsLive && m_GameObject.activeInHierarchy) PlayerLoop.SetEnabledState(mb, value);
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }
		public void StopAllCoroutines() { PlayerLoop.StopCoroutines(this); }
		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		[SerializeField] internal bool m_Active = true;
		internal bool asset;

		public GameObject(string name) : this(name, false, false) { }
		internal GameObject(string name, bool rect, bool isAsset)
		{
			m_Name = name;
			asset = isAsset;
			var t = rect ? new RectTransform() : new Transform();
			t.m_GameObject = this;
			components.Add(t);
			if (!isAsset) SceneManagement.SceneManager.AddRoot(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy { get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool IsLive { get { return !transform.root.gameObject.asset && !destroyed; } }

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			bool was = activeInHierarchy;
			m_Active = value;
			if (IsLive && was != activeInHierarchy) PlayerLoop.HierarchyActivationChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			components.Add(c);
			if (IsLive && activeInHierarchy && c is MonoBehaviour mb) PlayerLoop.Awaken(mb);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			found.AddRange(go.components.OfType<T>());
			foreach (var child in go.transform.children.ToArray()) Collect(child.gameObject, includeInactive, found);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Vector3 position
		{
			// Adds local positions up the parent chain, ignoring parent rotation and scale, unlike
			// Unity, whose world position applies them.
			get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
			set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
		}
		public Transform parent { get { return m_Parent; } set { SetParent(value); } }
		public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
		public Transform GetChild(int index) { return children[index]; }
		public int GetSiblingIndex() { return m_Parent == null ? 0 : m_Parent.children.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			if (m_Parent == null) return;
			m_Parent.children.Remove(this);
			m_Parent.children.Insert(Math.Max(0, Math.Min(index, m_Parent.children.Count)), this);
		}
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		/// <summary>
		/// Keeps localPosition and localScale as they are, so the world position can change, unlike
		/// Unity, where SetParent keeps the world position by default.
		/// </summary>
		public void SetParent(Transform newParent)
		{
			var go = gameObject;
			bool wasActive = go.activeInHierarchy, live = go.IsLive;
			if (m_Parent != null) m_Parent.children.Remove(this);
			else if (live) SceneManagement.SceneManager.RemoveRoot(go);
			m_Parent = newParent;
			if (newParent != null) newParent.children.Add(this);
			else if (live) SceneManagement.SceneManager.AddRoot(go);
			if (live && go.IsLive && wasActive != go.activeInHierarchy) PlayerLoop.HierarchyActivationChanged(go, !wasActive);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 offsetMin;
		public Vector2 offsetMax;
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// Built from sizeDelta and pivot only; anchoredPosition, offsetMin, offsetMax and
		/// sizeDelta are independent fields here, unlike Unity, where they are derived from one
		/// another and from the anchors.
		/// </summary>
		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
	}
}
