// Stand-in for DOTween (Demigiant, DG.Tweening): tweens that move their value as frames pass, see README.
// A hidden "[DOTween]" object advances every tween once a frame by the scaled delta time, so a
// timeScale of 0 holds them. The start value is read when a tween starts (after its delay).
using System;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>The eases the game uses; DOTween's default is OutQuad.</summary>
	public enum Ease { Linear, OutQuad, OutCirc, InOutExpo, OutBounce }

	/// <summary>Restart: each loop from the start; Yoyo: every other loop backwards; Incremental: each loop goes on from the last one's end.</summary>
	public enum LoopType { Restart, Yoyo, Incremental }

	/// <summary>Fast: rotate the shortest way round to the end angles (never beyond 360 degrees).</summary>
	public enum RotateMode { Fast }

	/// <summary>A tween: its settings, and how far it has got.</summary>
	public abstract class Tween
	{
		internal object id;
		internal object target;
		internal float duration;
		internal float delay;
		/// <summary>-1 loops forever.</summary>
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease = DOTween.defaultEaseType;
		internal bool autoKill = true;
		internal TweenCallback onUpdate, onComplete;

		/// <summary>False once killed.</summary>
		internal bool active = true;
		internal bool started, completed;
		float delayElapsed, elapsed;

		internal Tween(float duration)
		{
			this.duration = duration;
		}

		/// <summary>Reads the start value.</summary>
		internal abstract void Startup();
		/// <summary>Sets the value at the eased position (0 start, 1 end) of a loop, after the given number of incremental loops.</summary>
		internal abstract void Apply(float easedPosition, int increments);

		/// <summary>Its target is a Unity object that has been destroyed.</summary>
		internal bool TargetLost
		{
			get
			{
				UnityEngine.Object o = target as UnityEngine.Object;
				return !ReferenceEquals(o, null) && o == null;
			}
		}

		bool Infinite { get { return loops < 0; } }

		/// <summary>Moves the tween on by dt seconds: delay first, then its loops; completes after the last loop.</summary>
		internal void Advance(float dt)
		{
			if (!active || completed) return;
			if (!started)
			{
				delayElapsed += dt;
				if (delayElapsed < delay) return;
				dt = delayElapsed - delay;
				if (!Start()) return;
			}
			elapsed += dt;
			bool finished = !Infinite && (duration <= 0f || elapsed >= duration * loops);
			int loop;
			float position;
			if (duration <= 0f) { loop = Infinite ? 0 : loops - 1; position = 1f; }
			else if (finished) { loop = loops - 1; position = 1f; }
			else
			{
				loop = (int)(elapsed / duration);
				position = (elapsed - loop * duration) / duration;
			}
			if (!SetPosition(loop, position)) return;
			DOTween.Invoke(onUpdate);
			if (finished && active) Complete();
		}

		/// <summary>Reads the start value; a failure (a target gone) kills the tween quietly, as DOTween's safe mode does.</summary>
		bool Start()
		{
			started = true;
			try { Startup(); }
			catch (Exception e) { return Fail(e); }
			return true;
		}

		bool SetPosition(int loop, float position)
		{
			bool backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
			float eased = EaseCurves.Evaluate(ease, backwards ? 1f - position : position);
			try { Apply(eased, loopType == LoopType.Incremental ? loop : 0); }
			catch (Exception e) { return Fail(e); }
			return true;
		}

		bool Fail(Exception e)
		{
			Debug.LogWarning("DOTween: a tween was killed because its target could not be read or set > " + e.Message);
			DOTween.Remove(this);
			return false;
		}

		void Complete()
		{
			completed = true;
			if (autoKill) DOTween.Remove(this);
			DOTween.Invoke(onComplete);
		}

		/// <summary>Jumps to the end of the last loop and calls OnComplete (what Kill with complete does); a tween that loops forever has no end.</summary>
		internal void GotoEnd()
		{
			if (!active || completed || Infinite || TargetLost) return;
			if (!started && !Start()) return;
			if (!SetPosition(loops - 1, 1f)) return;
			completed = true;
			DOTween.Invoke(onComplete);
		}
	}

	public abstract class Tweener : Tween
	{
		internal Tweener(float duration) : base(duration) { }
	}

	/// <summary>Penner's easing curves: position 0..1 to eased 0..1.</summary>
	internal static class EaseCurves
	{
		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.OutQuad: return -t * (t - 2f);
				case Ease.OutCirc: t -= 1f; return (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
				case Ease.InOutExpo:
					if (t <= 0f) return 0f;
					if (t >= 1f) return 1f;
					if (t < 0.5f) return 0.5f * (float)Math.Pow(2, 20 * t - 10);
					return 0.5f * (2f - (float)Math.Pow(2, -20 * t + 10));
				case Ease.OutBounce:
					if (t < 1f / 2.75f) return 7.5625f * t * t;
					if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
					if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
					t -= 2.625f / 2.75f;
					return 7.5625f * t * t + 0.984375f;
				default: return t;
			}
		}
	}
}
