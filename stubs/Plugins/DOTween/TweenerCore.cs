// Stand-in for DOTween (Demigiant, DG.Tweening.Core and DG.Tweening.Plugins.Options): value tweens over a getter and a setter, see README.
using System;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	/// <summary>A tween of a value of type T1 read and written through a getter and a setter, towards an end value of type T2.</summary>
	public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
	{
		readonly DOGetter<T1> getter;
		readonly DOSetter<T1> setter;
		readonly T2 endValue;
		readonly ValuePlugin<T1, T2> plugin;
		T1 startValue;
		internal bool snapping;

		internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, ValuePlugin<T1, T2> plugin) : base(duration)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.plugin = plugin;
		}

		internal override void Startup()
		{
			startValue = getter();
		}

		internal override void Apply(float easedPosition, int increments)
		{
			setter(plugin.Evaluate(startValue, endValue, easedPosition, increments, snapping));
		}
	}

	/// <summary>How a value type moves between its start and end.</summary>
	internal abstract class ValuePlugin<T1, T2>
	{
		/// <summary>The value at the eased position, after increments whole start-to-end changes (Incremental loops).</summary>
		internal abstract T1 Evaluate(T1 start, T2 end, float position, int increments, bool snapping);
	}

	internal static class ValuePlugins
	{
		internal static readonly ValuePlugin<float, float> Float = new FloatPlugin();
		internal static readonly ValuePlugin<Vector3, Vector3> Vector = new VectorPlugin();
		internal static readonly ValuePlugin<Vector3, Vector3> Rotation = new RotationPlugin();

		static float Snap(float v, bool snapping) { return snapping ? (float)Math.Round(v) : v; }

		sealed class FloatPlugin : ValuePlugin<float, float>
		{
			internal override float Evaluate(float start, float end, float position, int increments, bool snapping)
			{
				return Snap(start + (end - start) * (position + increments), snapping);
			}
		}

		sealed class VectorPlugin : ValuePlugin<Vector3, Vector3>
		{
			internal override Vector3 Evaluate(Vector3 start, Vector3 end, float position, int increments, bool snapping)
			{
				Vector3 v = start + (end - start) * (position + increments);
				return new Vector3(Snap(v.x, snapping), Snap(v.y, snapping), Snap(v.z, snapping));
			}
		}

		/// <summary>Euler angles, each turning the shortest way (at most 180 degrees) to its end angle.</summary>
		sealed class RotationPlugin : ValuePlugin<Vector3, Vector3>
		{
			internal override Vector3 Evaluate(Vector3 start, Vector3 end, float position, int increments, bool snapping)
			{
				Vector3 change = new Vector3(Shortest(end.x - start.x), Shortest(end.y - start.y), Shortest(end.z - start.z));
				return start + change * (position + increments);
			}

			static float Shortest(float delta)
			{
				delta %= 360f;
				if (delta > 180f) delta -= 360f;
				else if (delta < -180f) delta += 360f;
				return delta;
			}
		}
	}
}

namespace DG.Tweening.Plugins.Options
{
	/// <summary>The options of a float tween (snapping is set by the shortcuts that take it).</summary>
	public struct FloatOptions
	{
	}

	internal struct VectorOptions
	{
	}

	internal struct QuaternionOptions
	{
	}
}
