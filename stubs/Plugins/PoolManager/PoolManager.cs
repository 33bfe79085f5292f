// Stand-in for Path-o-logical Games PoolManager (PathologicalGames): see README.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	/// <summary>The pools of the live scene, by name: each SpawnPool registers itself when it wakes.</summary>
	public static class PoolManager
	{
		static readonly SpawnPoolsDict pools = new SpawnPoolsDict();

		static PoolManager()
		{
			EngineHost.Resetting += pools.Clear;
		}

		public static SpawnPoolsDict Pools { get { return pools; } }
	}

	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		internal SpawnPoolsDict() { }

		/// <summary>The pool of that name; a name no live pool has is an error, as in PoolManager.</summary>
		public SpawnPool this[string key]
		{
			get
			{
				SpawnPool pool;
				if (key != null && pools.TryGetValue(key, out pool) && pool != null) return pool;
				throw new KeyNotFoundException("A Pool with the name '" + key + "' not found. Pools=" + string.Join(", ", pools.Keys));
			}
		}

		internal void Add(SpawnPool pool)
		{
			SpawnPool old;
			if (pools.TryGetValue(pool.poolName, out old) && old != null && old != pool)
				Debug.LogWarning("A pool named '" + pool.poolName + "' already exists; the newer one replaces it.");
			pools[pool.poolName] = pool;
		}

		internal void Remove(SpawnPool pool)
		{
			SpawnPool current;
			if (pools.TryGetValue(pool.poolName, out current) && ReferenceEquals(current, pool)) pools.Remove(pool.poolName);
		}

		internal void Clear() { pools.Clear(); }
	}
}
