// Stand-in for Path-o-logical Games TargetPRO's TargetTracker and AreaTargetTracker (PathologicalGames): see README.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	/// <summary>
	/// Each frame, lists the enabled Targetables on active objects within range (distance on the
	/// screen plane, x and y), nearest first, and hands a non-empty list to its post-sort delegates.
	/// A Targetable it detected that drops out of range, or every one it detected when the tracker is
	/// disabled, hears its not-detected delegates with this tracker.
	/// </summary>
	public class TargetTracker : MonoBehaviour
	{
		public delegate void OnPostSortDelegate(TargetTracker source, TargetList targets);

		/// <summary>How far the tracker reaches, in world units on the screen plane.</summary>
		public float range = 100f;

		OnPostSortDelegate onPostSort;
		readonly List<Targetable> detected = new List<Targetable>();

		public void AddOnPostSortDelegate(OnPostSortDelegate del)
		{
			onPostSort += del;
		}

		void Update()
		{
			Vector3 here = transform.position;
			List<KeyValuePair<float, Targetable>> found = new List<KeyValuePair<float, Targetable>>();
			foreach (Object o in FindObjectsOfType(typeof(Targetable)))
			{
				Targetable t = (Targetable)o;
				if (!t.enabled || t.gameObject == gameObject) continue;
				Vector3 there = t.transform.position;
				float dx = there.x - here.x, dy = there.y - here.y;
				float distance = Mathf.Sqrt(dx * dx + dy * dy);
				if (distance <= range) found.Add(new KeyValuePair<float, Targetable>(distance, t));
			}
			// A stable sort: targets at the same distance keep the scene's order.
			List<KeyValuePair<float, Targetable>> sorted = new List<KeyValuePair<float, Targetable>>();
			foreach (KeyValuePair<float, Targetable> p in found)
			{
				int i = sorted.Count;
				while (i > 0 && sorted[i - 1].Key > p.Key) i--;
				sorted.Insert(i, p);
			}

			List<Targetable> now = new List<Targetable>();
			TargetList targets = new TargetList();
			foreach (KeyValuePair<float, Targetable> p in sorted)
			{
				now.Add(p.Value);
				targets.Add(new Target(p.Value));
			}
			foreach (Targetable t in detected.ToArray())
				if (!now.Contains(t) && t != null && t.isActiveAndEnabled) t.RaiseNotDetected(this);
			detected.Clear();
			detected.AddRange(now);

			if (targets.Count > 0 && onPostSort != null) onPostSort(this, targets);
		}

		void OnDisable()
		{
			Targetable[] lost = detected.ToArray();
			detected.Clear();
			foreach (Targetable t in lost)
				if (t != null && t.isActiveAndEnabled) t.RaiseNotDetected(this);
		}
	}

	/// <summary>A tracker that detects what lies in an area around it, out to its range.</summary>
	public class AreaTargetTracker : TargetTracker
	{
	}
}
