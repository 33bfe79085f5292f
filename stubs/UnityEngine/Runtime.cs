// Stand-in for the Unity engine's player loop (objects, messages, coroutines, destruction, scene loads):
// headless engine, see README. The host drives it through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Runtime
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		internal static int buildDepth;
		internal static bool inFrame, inEndOfFrame;
		internal static int frameCount;
		internal static string pendingScene;
		internal static AsyncOperation pendingAsync;
		internal static string pendingAsyncScene;

		internal static void Clear()
		{
			objects.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			buildDepth = 0;
			inFrame = inEndOfFrame = false;
			frameCount = 0;
			pendingScene = null;
			pendingAsync = null;
			pendingAsyncScene = null;
		}

		// ---- messages -------------------------------------------------------------------------

		static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + ":" + name + ":" + argCount;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition) { found = m; break; }
				}
			}
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls a message method (private ones too); false when the component has none.</summary>
		internal static bool Call(Component c, string name, object arg, bool hasArg)
		{
			MethodInfo m = hasArg ? FindMethod(c.GetType(), name, 1) : null;
			object[] args = null;
			if (m != null) args = new object[] { arg };
			else m = FindMethod(c.GetType(), name, 0);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(c, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return true;
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (!go.activeInHierarchy) return;
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed && c is MonoBehaviour) received |= Call(c, name, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver on " + go.name + "!");
		}

		static IEnumerable<Behaviour> LiveBehaviours()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b != null && !b.destroyed && b.awoken) yield return b;
				}
			}
		}

		/// <summary>Sends a message to every enabled behaviour that has started (Update, LateUpdate and the like).</summary>
		internal static void Broadcast(string name, object arg, bool hasArg, bool onlyStarted)
		{
			foreach (Behaviour b in LiveBehaviours())
				if (b is MonoBehaviour && b.enabled && (b.started || !onlyStarted) && !b.destroyed && b.gameObject.activeInHierarchy)
					Call(b, name, arg, hasArg);
		}

		// ---- life cycle -----------------------------------------------------------------------

		internal static void Attach(GameObject go, Component c)
		{
			c.gameObject = go;
			go.components.Add(c);
			if (go.activeInHierarchy && buildDepth == 0) ActivateComponent(c);
		}

		static void ActivateComponent(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.destroyed || !b.gameObject.activeInHierarchy) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake", null, false);
			}
			if (b.enabled && !b.enableCalled && !b.destroyed && b.gameObject.activeInHierarchy) Enable(b);
		}

		internal static void ActivateTree(GameObject go)
		{
			if (buildDepth > 0 || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) ActivateComponent(c);
			foreach (Transform child in go.transform.children.ToArray()) ActivateTree(child.gameObject);
		}

		internal static void DeactivateTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.enableCalled) Disable(b);
				if (c is MonoBehaviour) StopAllCoroutines((MonoBehaviour)c);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) DeactivateTree(child.gameObject);
		}

		internal static void Enable(Behaviour b)
		{
			b.enableCalled = true;
			Call(b, "OnEnable", null, false);
		}

		internal static void Disable(Behaviour b)
		{
			b.enableCalled = false;
			Call(b, "OnDisable", null, false);
		}

		/// <summary>Runs Awake and OnEnable for everything built while awakenings were held back.</summary>
		internal static void EndBuild()
		{
			if (--buildDepth > 0) return;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null) ActivateTree(go);
		}

		internal static void MakePrefab(GameObject go)
		{
			go.isPrefab = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
		}

		internal static void RunStarts()
		{
			foreach (Behaviour b in LiveBehaviours())
			{
				if (b.started || !b.enabled || !(b is MonoBehaviour)) continue;
				b.started = true;
				Call(b, "Start", null, false);
			}
		}

		// ---- destruction ----------------------------------------------------------------------

		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null) return;
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void ProcessDestroys()
		{
			foreach (KeyValuePair<Object, float> p in pendingDestroy.ToArray())
			{
				if (p.Value > Time.time) continue;
				pendingDestroy.Remove(p);
				DestroyNow(p.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) DeactivateTree(go);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				go.transform._parent = null;
				DestroyTree(go);
				return;
			}
			Component c = (Component)obj;
			// Destroying a Transform here destroys its whole GameObject, unlike Unity, which
			// refuses and logs an error telling you to destroy the GameObject instead.
			if (c is Transform) { DestroyNow(c.gameObject); return; }
			Behaviour b = c as Behaviour;
			if (b != null && b.enableCalled) Disable(b);
			if (c is MonoBehaviour) StopAllCoroutines((MonoBehaviour)c);
			if (b != null && b.awoken) Call(b, "OnDestroy", null, false);
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.awoken && !b.destroyed) Call(b, "OnDestroy", null, false);
				if (c is MonoBehaviour) StopAllCoroutines((MonoBehaviour)c);
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
		}

		// ---- instantiation --------------------------------------------------------------------

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			buildDepth++;
			GameObject clone;
			try
			{
				clone = CloneTree(source, map);
				clone.name = source.name + "(Clone)";
				foreach (KeyValuePair<object, object> pair in map)
				{
					Component from = pair.Key as Component;
					if (from != null && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
				}
				if (position.HasValue) clone.transform.position = position.Value;
				if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			}
			finally { buildDepth--; }
			if (buildDepth == 0) ActivateTree(clone);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name);
			map[source] = go;
			map[source.transform] = go.transform;
			go.tag = source.tag;
			go.activeSelfState = source.activeSelfState;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = copy;
				Attach(go, copy);
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform._parent = go.transform;
				go.transform.children.Add(cc.transform);
			}
			return go;
		}

		/// <summary>Copies what Unity serializes: public and [SerializeField] fields, lists and arrays copied, references inside the clone remapped.</summary>
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
			if (from is Collider)
			{
				((Collider)to).enabled = ((Collider)from).enabled;
				((Collider)to).isTrigger = ((Collider)from).isTrigger;
			}
			if (from is BoxCollider)
			{
				((BoxCollider)to).size = ((BoxCollider)from).size;
				((BoxCollider)to).center = ((BoxCollider)from).center;
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			Array arr = v as Array;
			if (arr != null)
			{
				int[] lengths = new int[arr.Rank];
				for (int i = 0; i < arr.Rank; i++) lengths[i] = arr.GetLength(i);
				Array copy = Array.CreateInstance(arr.GetType().GetElementType(), lengths);
				if (arr.Rank == 1) for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map), i);
				else Array.Copy(arr, copy, arr.Length);
				return copy;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object o in (IList)v) list.Add(CopyValue(o, map));
				return list;
			}
			if (!type.IsValueType && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
			{
				object copy = Activator.CreateInstance(type);
				CopyFields(v, copy, map);
				return copy;
			}
			// Anything else, such as a Dictionary or a class without [Serializable], comes back as
			// the same reference, so the original and the clone share it. Unity does not serialize
			// these types, so in Unity the clone keeps whatever its own field initializers set.
			return v;
		}

		internal static List<Object> FindAll(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in objects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found;
		}

		// ---- coroutines -----------------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine(owner, routine);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutine(MonoBehaviour owner, object routine)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == owner && (co == routine || co.root == routine)) co.done = true;
		}

		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, owner)) co.done = true;
		}

		/// <summary>Runs the coroutine to its next yield and records what it waits for.</summary>
		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (co.done) return;
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.waitFor = y;
				co.eligibleFrame = y is WaitForEndOfFrame && inFrame && !inEndOfFrame ? frameCount : frameCount + 1;
				WaitForSeconds ws = y as WaitForSeconds;
				if (ws != null) co.resumeTime = Time.time + ws.seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			if (co.done || frameCount < co.eligibleFrame) return false;
			object w = co.waitFor;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= co.resumeTime;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return true;
		}

		internal static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.owner == null || co.owner.destroyed) co.done = true;
				if (Ready(co, endOfFrame)) Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- scenes ---------------------------------------------------------------------------

		internal static void LoadSceneNow(string name)
		{
			pendingScene = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
			Application.loadedLevelName = name;
			Time.levelLoadTime = Time.time;
			buildDepth++;
			try { EngineHost.RaiseSceneLoaded(name); }
			finally { EndBuild(); }
		}

		internal static void ProcessAsyncLoad()
		{
			AsyncOperation op = pendingAsync;
			if (op == null) return;
			// Progress rises by a fixed 0.3 per call, clamped at 0.9: from 0 it goes 0.3, 0.6,
			// 0.9, so activation happens on the fourth call at the earliest. Unity's progress
			// instead follows the real loading work, though both hold at 0.9 until
			// allowSceneActivation is set.
			if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
			else if (op.allowSceneActivation)
			{
				pendingAsync = null;
				LoadSceneNow(pendingAsyncScene);
				op.progress = 1f;
				op.isDone = true;
			}
		}
	}
}
