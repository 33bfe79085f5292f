// Stand-in for Path-o-logical Games TargetPRO's Targetable (PathologicalGames): see README.
using UnityEngine;

namespace PathologicalGames
{
	/// <summary>Marks an object that trackers can detect.</summary>
	public class Targetable : MonoBehaviour
	{
		public delegate void OnNotDetected(TargetTracker source);

		OnNotDetected onNotDetected;

		public void AddOnNotDetectedDelegate(OnNotDetected del)
		{
			onNotDetected += del;
		}

		internal void RaiseNotDetected(TargetTracker source)
		{
			if (onNotDetected != null) onNotDetected(source);
		}
	}
}
