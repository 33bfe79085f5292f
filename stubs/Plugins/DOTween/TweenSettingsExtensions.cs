// Stand-in for DOTween (Demigiant, DG.Tweening): the chained settings of a tween, see README.
namespace DG.Tweening
{
	/// <summary>Settings chained on a new tween; they return the tween, and do nothing on a killed one.</summary>
	public static class TweenSettingsExtensions
	{
		/// <summary>Called once, after the last loop (never for a tween that loops forever or is killed without completing).</summary>
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active) t.onComplete = action;
			return t;
		}

		/// <summary>Called every frame the tween moves, after its value is set.</summary>
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active) t.onUpdate = action;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null && t.active) t.ease = ease;
			return t;
		}

		/// <summary>loops: how many times to play (-1 forever, 0 counts as 1).</summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t == null || !t.active || t.started) return t;
			t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
			t.loopType = loopType;
			return t;
		}

		/// <summary>Seconds (scaled) to wait before starting; the start value is read after them.</summary>
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t == null || !t.active || t.started) return t;
			t.delay = delay;
			return t;
		}

		/// <summary>The tween is killed when it completes (the default).</summary>
		public static T SetAutoKill<T>(this T t) where T : Tween
		{
			return SetAutoKill(t, true);
		}

		/// <summary>False keeps a completed tween alive (at its end) until it is killed.</summary>
		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
		{
			if (t != null && t.active) t.autoKill = autoKillOnCompletion;
			return t;
		}

		/// <summary>An id for DOTween.Kill (any object; strings match by value).</summary>
		public static T SetId<T>(this T t, object id) where T : Tween
		{
			if (t != null && t.active) t.id = id;
			return t;
		}
	}
}
