// Stand-in for the Unity engine's object model (Unity is not rebuilt): objects, components and scripts,
// activated, enabled and destroyed as Unity does it, with the scripts' Awake, OnEnable and OnDisable called then.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!a && !b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Unity clones a whole GameObject hierarchy and also accepts GameObjects; this stub copies
		/// only the original's own components, shallowly, and throws on a GameObject argument.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			Component c = (Component)original;
			GameObject g = new GameObject(c.name + "(Clone)");
			g.activeSelf = c.gameObject.activeSelf;
			g.transform.position = c.transform.position;
			g.transform.localScale = c.transform.localScale;
			g.transform.rotation = c.transform.rotation;
			Component copy = null;
			foreach (Component k in c.gameObject.components)
			{
				if (k is Transform) continue;
				Component n = (Component)k.MemberwiseClone();
				n.gameObject = g;
				MonoBehaviour b = n as MonoBehaviour;
				if (b != null) b.awoken = b.started = false;
				g.components.Add(n);
				if (k == c) copy = n;
			}
			if (g.activeSelf) g.Propagate(true);
			return copy;
		}

		/// <summary>
		/// Unity destroys at the end of the frame and calls OnDisable and OnDestroy; this stub
		/// destroys at once, and a destroyed component gets no OnDisable.
		/// </summary>
		public static void Destroy(Object o)
		{
			GameObject g = o as GameObject;
			if (g != null)
			{
				if (g.activeInHierarchy) g.Propagate(false);
				g.Kill();
				return;
			}
			Component c = (Component)o;
			c.destroyed = true;
			c.gameObject.components.Remove(c);
			Engine.Stop(c);
		}

		// There is one scene and it is never unloaded.
		public static void DontDestroyOnLoad(Object o) { }

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject g in Engine.objects)
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; internal set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && activeInHierarchy) b.Wake();
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T) return (T)c;
			return null;
		}

		public void SetActive(bool value)
		{
			if (value == activeSelf) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) Propagate(value);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.Find(g => g.tag == tag && g.activeInHierarchy);
		}

		internal void Propagate(bool on)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || !b) continue;
				if (on && !b.awoken) b.Wake();
				else if (b.awoken && b.enabled) b.Call(on ? "OnEnable" : "OnDisable");
				if (!on) Engine.Stop(b);
			}
			foreach (Transform t in transform.children.ToArray())
				if (t.gameObject.activeSelf) t.gameObject.Propagate(on);
		}

		internal void Kill()
		{
			destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			foreach (Transform t in transform.children.ToArray()) t.gameObject.Kill();
			transform.parent = null;
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;
		internal List<Transform> children = new List<Transform>();
		Transform up;

		public Transform parent
		{
			get { return up; }
			set
			{
				if (up != null) up.children.Remove(this);
				up = value;
				if (up != null) up.children.Add(this);
			}
		}

		/// <summary>
		/// This stub just adds to the stored Euler angles, which are not wrapped into 0 to 360 as
		/// Unity's eulerAngles are.
		/// </summary>
		public void Rotate(float x, float y, float z)
		{
			Vector3 e = rotation.eulerAngles;
			rotation = Quaternion.Euler(e.x + x, e.y + y, e.z + z);
		}

		public Transform FindChild(string name)
		{
			return children.Find(t => t.name == name);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;
		bool on = true;

		public bool enabled
		{
			get { return on; }
			set
			{
				if (value == on) return;
				on = value;
				if (awoken && gameObject.activeInHierarchy) Call(value ? "OnEnable" : "OnDisable");
			}
		}

		internal bool Live { get { return on && gameObject.activeInHierarchy; } }

		internal void Wake()
		{
			awoken = true;
			Call("Awake");
			if (on && gameObject.activeInHierarchy) Call("OnEnable");
		}

		internal void Call(string method)
		{
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m != null && this) Engine.Guard(() => m.Invoke(this, null));
		}

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Routine r = new Engine.Routine { owner = this, it = routine };
			Engine.routines.Add(r);
			Engine.Resume(r);
		}

		public void StopAllCoroutines()
		{
			Engine.routines.RemoveAll(r => r.owner == this && r.it != null);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.routines.Add(new Engine.Routine { owner = this, method = methodName, wake = Time.time + time });
		}
	}
}
