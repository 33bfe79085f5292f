// Stand-in for DOTween (Demigiant, DG.Tweening): the tween list and the hidden object that advances it, see README.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		/// <summary>The ease a new tween gets.</summary>
		public static Ease defaultEaseType = Ease.OutQuad;

		static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenComponent driver;

		static DOTween()
		{
			EngineHost.Resetting += () =>
			{
				foreach (Tween t in tweens) t.active = false;
				tweens.Clear();
				driver = null;
				defaultEaseType = Ease.OutQuad;
			};
		}

		/// <summary>Tweens a float from the getter's value (read when the tween starts) to endValue.</summary>
		public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Add(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, ValuePlugins.Float));
		}

		/// <summary>Kills every tween whose target or id is targetOrId; with complete, each first jumps to its end and calls OnComplete. Returns how many.</summary>
		public static int Kill(object targetOrId, bool complete = false)
		{
			if (targetOrId == null) return 0;
			int killed = 0;
			foreach (Tween t in tweens.ToArray())
			{
				if (!t.active || !(Same(t.target, targetOrId) || Same(t.id, targetOrId))) continue;
				killed++;
				if (complete) t.GotoEnd();
				Remove(t);
			}
			return killed;
		}

		/// <summary>Unity objects match only themselves; ids match by value (a string id matches an equal string).</summary>
		static bool Same(object a, object b)
		{
			if (a == null) return false;
			if (a is UnityEngine.Object || b is UnityEngine.Object) return ReferenceEquals(a, b);
			return a.Equals(b);
		}

		internal static T Add<T>(T tween) where T : Tween
		{
			EnsureDriver();
			tweens.Add(tween);
			return tween;
		}

		internal static void Remove(Tween tween)
		{
			tween.active = false;
			tweens.Remove(tween);
		}

		/// <summary>Creates the hidden driver object, again if it has been destroyed (a reset or DestroyImmediate).</summary>
		static void EnsureDriver()
		{
			if (driver != null) return;
			GameObject go = new GameObject("[DOTween]");
			UnityEngine.Object.DontDestroyOnLoad(go);
			driver = go.AddComponent<DOTweenComponent>();
		}

		/// <summary>Advances every tween by dt; tweens started or killed by callbacks meanwhile are picked up next frame.</summary>
		internal static void Update(float dt)
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (!t.active) continue;
				if (t.TargetLost) { Remove(t); continue; }
				t.Advance(dt);
			}
		}

		/// <summary>Calls a tween callback; an exception in it is logged as a warning and the tweens go on, as DOTween's safe mode does.</summary>
		internal static void Invoke(TweenCallback callback)
		{
			if (callback == null) return;
			try { callback(); }
			catch (Exception e) { Debug.LogWarning("DOTween: an error inside a tween callback was taken care of > " + e.Message); }
		}
	}

	/// <summary>The component on the hidden "[DOTween]" object: its Update advances the tweens by the scaled delta time.</summary>
	internal sealed class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			DOTween.Update(Time.deltaTime);
		}
	}
}
