// The host's handle on the headless engine stand-in (no Unity class has this name): it does what the
// Unity player does around the scripts: runs frames, builds scenes through the SceneLoaded hook,
// holds the Resources registry, feeds input and application events, and resets everything.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>Seconds of unscaled time one frame takes.</summary>
		public static float FrameTime = 1f / 30f;
		/// <summary>Where Application.persistentDataPath points.</summary>
		public static string PersistentDataPath = Path.Combine(AppContext.BaseDirectory, "persistent");
		/// <summary>Where Resources.Load finds text files (src/Resources is copied here by the build).</summary>
		public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		/// <summary>URLs given to Application.OpenURL.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;
		/// <summary>Errors and exceptions logged since the last reset (the player logs them and goes on).</summary>
		public static readonly List<string> Errors = new List<string>();

		/// <summary>Builds a scene's objects when it is loaded; awakening waits until it returns, as in a scene load.</summary>
		public static event Action<string> SceneLoaded;
		/// <summary>Raised by Reset, for plug-in stand-ins to clear their static state.</summary>
		public static event Action Resetting;

		internal static void RaiseSceneLoaded(string name)
		{
			if (SceneLoaded != null) SceneLoaded(name);
		}

		/// <summary>Destroys every object (with OnDisable and OnDestroy), clears time, input, assets and plug-in state.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Runtime.objects.ToArray())
				if (!go.destroyed && go.transform.parent == null) Runtime.DestroyNow(go);
			Runtime.Clear();
			Physics.Clear();
			Input.Clear();
			assets.Clear();
			OpenedUrls.Clear();
			Errors.Clear();
			QuitRequested = false;
			SceneLoaded = null;
			Application.loadedLevelName = "";
			Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = Time.levelLoadTime = 0f;
			Time.timeScale = 1f;
			Social.Active = null;
			if (Resetting != null) Resetting();
		}

		/// <summary>Holds back Awake and OnEnable of what the action creates until it returns, as Unity does for a scene's objects.</summary>
		public static void Build(Action build)
		{
			Runtime.buildDepth++;
			try { build(); }
			finally { Runtime.EndBuild(); }
		}

		/// <summary>Loads a scene at once: every object not kept by DontDestroyOnLoad goes, then SceneLoaded builds it.</summary>
		public static void LoadScene(string name) { Runtime.LoadSceneNow(name); }

		/// <summary>A prefab asset: it and its children never wake; Instantiate makes live copies.</summary>
		public static GameObject Prefab(string name) { return new GameObject(name, true); }

		/// <summary>Registers an asset for Resources.Load.</summary>
		public static void Register(string path, Object asset) { assets[path] = asset; }

		/// <summary>Runs one frame: Start, FixedUpdate and triggers, Update, coroutines, LateUpdate, end of frame, destruction, scene loads.</summary>
		public static void Step()
		{
			Runtime.inFrame = true;
			try
			{
				Runtime.frameCount++;
				Time.unscaledDeltaTime = FrameTime;
				Time.unscaledTime += FrameTime;
				Time.deltaTime = FrameTime * Time.timeScale;
				Time.time += Time.deltaTime;
				Runtime.RunStarts();
				if (Time.timeScale > 0f)
				{
					Runtime.Broadcast("FixedUpdate", null, false, true);
					Physics.Step();
				}
				Runtime.Broadcast("Update", null, false, true);
				Runtime.RunCoroutines(false);
				Runtime.ProcessAsyncLoad();
				Runtime.Broadcast("LateUpdate", null, false, true);
				Runtime.inEndOfFrame = true;
				Runtime.RunCoroutines(true);
				Runtime.inEndOfFrame = false;
				Runtime.ProcessDestroys();
				Input.EndFrame();
			}
			finally { Runtime.inFrame = Runtime.inEndOfFrame = false; }
			if (Runtime.pendingScene != null) Runtime.LoadSceneNow(Runtime.pendingScene);
		}

		public static void RunFrames(int frames) { for (int i = 0; i < frames; i++) Step(); }

		/// <summary>Runs frames for the given seconds of unscaled time.</summary>
		public static void RunSeconds(float seconds) { RunFrames(Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4))); }

		/// <summary>Runs frames until the condition holds; false if it still does not after maxFrames.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames = 10000)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				Step();
			}
			return condition();
		}

		public static void SetScreenSize(int width, int height) { Screen.width = width; Screen.height = height; }

		// ---- input: what is set here is seen during the next frame ---------------------------------

		public static void KeyDown(KeyCode key) { Input.down.Add(key); }
		public static void KeyUp(KeyCode key) { Input.up.Add(key); }
		public static void MouseDown(Vector3 screenPosition, int button = 0)
		{
			Input.mousePosition = screenPosition;
			Input.mouseDown.Add(button);
		}
		/// <summary>A finger at a screen point: Began puts it down, Moved drags it, Ended lifts it.</summary>
		public static void Touch(int fingerId, Vector2 screenPosition, TouchPhase phase)
		{
			int index = Input.touchList.FindIndex(t => t.fingerId == fingerId);
			Touch touch = index >= 0 ? Input.touchList[index] : new Touch { fingerId = fingerId, position = screenPosition };
			touch.deltaPosition = screenPosition - touch.position;
			touch.position = screenPosition;
			touch.phase = phase;
			if (index >= 0) Input.touchList[index] = touch;
			else Input.touchList.Add(touch);
		}

		// ---- application events -----------------------------------------------------------------

		/// <summary>Sends OnApplicationPause(paused) to every active behaviour.</summary>
		public static void ApplicationPause(bool paused) { Runtime.Broadcast("OnApplicationPause", paused, true, false); }
		/// <summary>Sends OnApplicationFocus(focused) to every active behaviour.</summary>
		public static void ApplicationFocus(bool focused) { Runtime.Broadcast("OnApplicationFocus", focused, true, false); }
	}
}
