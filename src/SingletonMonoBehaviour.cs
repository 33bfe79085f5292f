using UnityEngine;
using System.Reflection;

/// <summary>
/// Base of the game's singletons. Instance is the live T: the one that woke first, or, when a
/// subclass overrides Awake without calling this one (SlotMachineInspector), the first live T in
/// the scene; null once it is destroyed. The first copy wakes its subclass through a private
/// AwakeSingleton(), where LevelData, RecipeController and CustomerData fill their tables. A
/// persistent singleton (isPersistent, set on the splash scene's objects) survives scene loads, and
/// a second copy that a reloaded scene brings removes itself instead of replacing the first.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	public bool isPersistent;

	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
				instance = (T)FindObjectOfType(typeof(T));
			return instance;
		}
	}

	protected virtual void Awake()
	{
		if (instance != null && instance != this)
		{
			DestroyImmediate(this);
			return;
		}
		instance = this as T;
		if (isPersistent)
			DontDestroyOnLoad(gameObject);

		MethodInfo awakeSingleton = GetType().GetMethod("AwakeSingleton", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		if (awakeSingleton != null)
			awakeSingleton.Invoke(this, null);
	}
}
