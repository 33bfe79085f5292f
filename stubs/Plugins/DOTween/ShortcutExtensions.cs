// Stand-in for DOTween (Demigiant, DG.Tweening): the Transform shortcuts, and DOTween Pro's 2D Toolkit shortcut, see README.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>Tweens of a Transform; the transform is the tween's target (DOTween.Kill(transform) kills them).</summary>
	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Vector(target, () => target.position, v => target.position = v, endValue, duration, snapping);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Axis(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration, snapping);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Axis(target, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration, snapping);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Axis(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, snapping);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Axis(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, snapping);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return Axis(target, () => target.localScale.x, x => { Vector3 s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration, false);
		}

		/// <summary>Turns the world rotation to the end Euler angles, each the shortest way round.</summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotation(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
		}

		/// <summary>Turns the local rotation to the end Euler angles, each the shortest way round.</summary>
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotation(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
		}

		/// <summary>
		/// Shakes the local rotation about where it is: about vibrato shakes a second, each up to strength
		/// (randomness, in degrees 0..180, lets a shake fall short by up to that share of 180) and smaller
		/// as the shake dies away, ending back at the start rotation.
		/// </summary>
		public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90)
		{
			ShakeTweener t = new ShakeTweener(target, duration, strength, vibrato, randomness);
			t.target = target;
			t.ease = Ease.Linear;
			return DOTween.Add(t);
		}

		internal static Tweener Axis(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, bool snapping)
		{
			TweenerCore<float, float, FloatOptions> t = new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, ValuePlugins.Float);
			t.target = target;
			t.snapping = snapping;
			return DOTween.Add(t);
		}

		static Tweener Vector(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, bool snapping)
		{
			TweenerCore<Vector3, Vector3, VectorOptions> t = new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, ValuePlugins.Vector);
			t.target = target;
			t.snapping = snapping;
			return DOTween.Add(t);
		}

		static Tweener Rotation(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			TweenerCore<Vector3, Vector3, QuaternionOptions> t = new TweenerCore<Vector3, Vector3, QuaternionOptions>(getter, setter, endValue, duration, ValuePlugins.Rotation);
			t.target = target;
			return DOTween.Add(t);
		}
	}

	/// <summary>DOTween Pro's 2D Toolkit shortcuts; the sprite is the tween's target.</summary>
	public static class ShortcutExtensionsTk2d
	{
		/// <summary>Tweens the x of the sprite's own scale (tk2dBaseSprite.scale).</summary>
		public static Tweener DOScaleX(this tk2dBaseSprite target, float endValue, float duration)
		{
			return ShortcutExtensions.Axis(target, () => target.scale.x, x => { Vector3 s = target.scale; s.x = x; target.scale = s; }, endValue, duration, false);
		}
	}

	/// <summary>A rotation shake: a path of offsets from the start angles, drawn when the shake starts.</summary>
	internal sealed class ShakeTweener : Tweener
	{
		readonly Transform transform;
		readonly Vector3 strength;
		readonly int vibrato;
		readonly float randomness;
		Vector3 start;
		Vector3[] points;

		internal ShakeTweener(Transform transform, float duration, Vector3 strength, int vibrato, float randomness) : base(duration)
		{
			this.transform = transform;
			this.strength = strength;
			this.vibrato = vibrato;
			this.randomness = randomness;
		}

		internal override void Startup()
		{
			start = transform.localEulerAngles;
			int shakes = System.Math.Max(2, (int)System.Math.Round(vibrato * duration));
			points = new Vector3[shakes + 1];
			float shortfall = Mathf.Clamp(randomness, 0f, 180f) / 180f;
			for (int i = 1; i < shakes; i++)
			{
				float decay = 1f - (float)i / shakes;
				float size = decay * (1f - UnityEngine.Random.value * shortfall);
				points[i] = strength * (i % 2 == 1 ? size : -size);
			}
			points[0] = points[shakes] = Vector3.zero;
		}

		internal override void Apply(float easedPosition, int increments)
		{
			float p = Mathf.Clamp01(easedPosition) * (points.Length - 1);
			int i = System.Math.Min(points.Length - 2, (int)p);
			Vector3 offset = Vector3.LerpUnclamped(points[i], points[i + 1], p - i);
			transform.localEulerAngles = start + offset;
		}
	}
}
