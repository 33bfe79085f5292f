// Stand-in for Path-o-logical Games TargetPRO's Target and TargetList (PathologicalGames): see README.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	/// <summary>One detected Targetable, as a tracker's list holds it.</summary>
	public struct Target
	{
		public readonly GameObject gameObject;
		public readonly Transform transform;

		internal Target(Targetable targetable)
		{
			gameObject = targetable.gameObject;
			transform = targetable.transform;
		}
	}

	/// <summary>A tracker's targets, nearest first.</summary>
	public class TargetList : List<Target>
	{
	}
}
