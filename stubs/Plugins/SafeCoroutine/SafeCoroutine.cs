// Stand-in for Edelweiss SafeCoroutine (Edelweiss.Coroutine): see README.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Edelweiss.Coroutine
{
	/// <summary>
	/// A coroutine on the engine's scheduler that can be paused, resumed and stopped from outside.
	/// Pausing holds the routine at its next step: a wait that is already under way runs out, and the
	/// code after it waits for Resume.
	/// </summary>
	public class SafeCoroutine
	{
		readonly MonoBehaviour owner;
		UnityEngine.Coroutine handle;
		bool paused, stopped, finished;

		internal SafeCoroutine(MonoBehaviour owner)
		{
			this.owner = owner;
		}

		public bool IsPaused { get { return paused; } }

		/// <summary>
		/// True from the start until the routine ends or is stopped, paused or not. The engine also
		/// drops a coroutine whose owner is destroyed or whose GameObject goes inactive; that is
		/// noticed here when it is asked.
		/// </summary>
		public bool IsRunning
		{
			get
			{
				if (!stopped && !finished && (owner == null || !owner.gameObject.activeInHierarchy)) stopped = true;
				return !stopped && !finished;
			}
		}

		public void Pause()
		{
			if (IsRunning) paused = true;
		}

		public void Resume()
		{
			paused = false;
		}

		public void Stop()
		{
			if (stopped || finished) return;
			stopped = true;
			paused = false;
			if (handle != null && owner != null) owner.StopCoroutine(handle);
		}

		internal void Start(IEnumerator routine)
		{
			handle = owner.StartCoroutine(Run(routine));
		}

		/// <summary>
		/// Steps the routine, nested enumerators included, so that pause and stop take hold at every
		/// step; other yields (waits, coroutines, scene loads) go to the engine as they are.
		/// </summary>
		IEnumerator Run(IEnumerator routine)
		{
			Stack<IEnumerator> stack = new Stack<IEnumerator>();
			stack.Push(routine);
			while (stack.Count > 0)
			{
				while (paused && !stopped) yield return null;
				if (stopped) yield break;
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception)
				{
					finished = true;
					throw;
				}
				if (stopped) yield break;
				if (!moved)
				{
					stack.Pop();
					continue;
				}
				IEnumerator nested = top.Current as IEnumerator;
				if (nested != null)
				{
					stack.Push(nested);
					continue;
				}
				yield return top.Current;
			}
			finished = true;
		}
	}

	public static class SafeCoroutineExtension
	{
		/// <summary>Starts the enumerator as a coroutine of the behaviour; it runs to its first yield at once.</summary>
		public static SafeCoroutine StartSafeCoroutine(this MonoBehaviour monoBehaviour, IEnumerator enumerator)
		{
			if (monoBehaviour == null) throw new ArgumentNullException("monoBehaviour");
			if (enumerator == null) throw new ArgumentNullException("enumerator");
			SafeCoroutine coroutine = new SafeCoroutine(monoBehaviour);
			coroutine.Start(enumerator);
			return coroutine;
		}
	}
}
