// Stand-in for UnityEngine.GameObject, headless engine: see README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfState = true;
		internal bool isPrefab;
		internal bool dontDestroyOnLoad;
		Transform _transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			isPrefab = prefab;
			_transform = new Transform();
			_transform.gameObject = this;
			this.components.Add(_transform);
			if (!prefab) Runtime.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return _transform; } }
		public string tag { get; set; } = "Untagged";
		public bool CompareTag(string tag) { return this.tag == tag; }

		/// <summary>Throws once the object is destroyed, as Unity does for a destroyed object's members.</summary>
		public bool activeSelf
		{
			get
			{
				if (destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
				return activeSelfState;
			}
		}
		public bool activeInHierarchy
		{
			get { return !destroyed && !isPrefab && activeSelfState && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value)
		{
			if (activeSelfState == value) return;
			bool was = activeInHierarchy;
			activeSelfState = value;
			if (!was && activeInHierarchy) Runtime.ActivateTree(this);
			else if (was && !activeInHierarchy) Runtime.DeactivateTree(this);
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Runtime.Attach(this, c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
			return null;
		}
		/// <summary>The first T on this object or its active children, depth first.</summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			if (!activeInHierarchy && !isPrefab) return null;
			T found = GetComponent<T>();
			foreach (Transform child in transform.children)
				if (found == null) found = child.gameObject.GetComponentInChildren<T>();
			return found;
		}
		public T GetComponentInParent<T>() where T : Component
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}

		/// <summary>Calls the method of that name, public or private, on every component of this active object.</summary>
		public void SendMessage(string methodName) { Runtime.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Runtime.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Runtime.SendMessage(this, methodName, value, true, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { Runtime.SendMessage(this, methodName, null, false, options); }

		/// <summary>An active object by name, or by a path of names separated by '/'.</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Runtime.objects.ToArray())
			{
				if (!go.activeInHierarchy || go.name != parts[0]) continue;
				if (name.StartsWith("/") && go.transform.parent != null) continue;
				Transform t = go.transform;
				for (int i = 1; i < parts.Length && t != null; i++) t = t.FindChild(parts[i]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// Only objects that are active in the hierarchy are searched. A tag that no object
			// carries gives null, whether or not the tag is defined, unlike Unity, which throws
			// for a tag that is not defined in its tag list.
			foreach (GameObject go in Runtime.objects) if (go.activeInHierarchy && go.tag == tag) return go;
			return null;
		}
	}
}
