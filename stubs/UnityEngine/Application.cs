// Stand-in for Unity's Application, Time, Resources, Debug, Input and Screen, headless engine: see README.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>The folder EngineHost.PersistentDataPath points at.</summary>
		public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

		/// <summary>Loads the scene at the end of the frame (at once when called between frames by a host).</summary>
		public static void LoadLevel(string name)
		{
			if (Runtime.inFrame) Runtime.pendingScene = name;
			else Runtime.LoadSceneNow(name);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Runtime.pendingAsync = op;
			Runtime.pendingAsyncScene = name;
			return op;
		}

		/// <summary>Recorded in EngineHost.OpenedUrls; nothing is opened.</summary>
		public static void OpenURL(string url)
		{
			Debug.Log("[OpenURL] " + url);
			EngineHost.OpenedUrls.Add(url);
		}

		/// <summary>Recorded in EngineHost.QuitRequested; the program goes on.</summary>
		public static void Quit() { EngineHost.QuitRequested = true; }
	}

	public static class Time
	{
		internal static float levelLoadTime;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		/// <summary>0 stops scaled time: WaitForSeconds, tweens and Time.time hold still.</summary>
		public static float timeScale { get; set; } = 1f;
	}

	public class TextAsset : Object
	{
		readonly string _text;
		public TextAsset(string text) { _text = text; }
		public string text { get { return _text; } }
	}

	public static class Resources
	{
		/// <summary>The asset the host registered under the path, else a text file under EngineHost.ResourcesFolder.</summary>
		public static Object Load(string path)
		{
			Object asset;
			if (EngineHost.assets.TryGetValue(path, out asset)) return asset;
			string folder = EngineHost.ResourcesFolder;
			// Only text files with these extensions are read from disk, each as a TextAsset named
			// after the path's last part, where Unity loads any imported asset type.
			if (folder != null && Directory.Exists(Path.GetDirectoryName(Path.Combine(folder, path))))
			{
				foreach (string ext in new[] { ".txt", ".xml", ".json", ".csv", ".bytes" })
				{
					string file = Path.Combine(folder, path + ext);
					if (File.Exists(file))
					{
						TextAsset text = new TextAsset(File.ReadAllText(file));
						text.name = Path.GetFileName(path);
						return text;
					}
				}
			}
			return null;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Messages are only written to the console output, and the context object in these
		/// overloads is ignored, where Unity uses it to point at that object.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		/// <summary>
		/// Each error is also kept in EngineHost.Errors as its message text, which Unity's Debug
		/// does not do.
		/// </summary>
		public static void LogError(object message) { Console.WriteLine("Error: " + message); EngineHost.Errors.Add(Convert.ToString(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception)
		{
			Console.WriteLine("Exception: " + exception);
			EngineHost.Errors.Add(exception.GetType().Name + ": " + exception.Message);
		}
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319, Mouse0 = 323, Mouse1 = 324 }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>Keys, the mouse button and touches as the host sets them through EngineHost.</summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static readonly HashSet<int> mouseDown = new HashSet<int>();
		internal static readonly List<Touch> touchList = new List<Touch>();

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return mouseDown.Contains(button); }
		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		internal static void Clear()
		{
			down.Clear(); up.Clear(); mouseDown.Clear();
			touchList.Clear();
			mousePosition = Vector3.zero;
		}

		/// <summary>After a frame, what went down or up is no longer new, and ended touches are gone.</summary>
		internal static void EndFrame()
		{
			down.Clear(); up.Clear(); mouseDown.Clear();
			touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < touchList.Count; i++)
			{
				Touch t = touchList[i];
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = Vector2.zero;
				touchList[i] = t;
			}
		}
	}

	public static class Screen
	{
		/// <summary>
		/// This stub gives a fixed 1024 by 768, where Unity reports the real screen size.
		/// </summary>
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
	}
}
