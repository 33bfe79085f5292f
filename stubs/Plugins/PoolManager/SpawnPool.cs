// Stand-in for Path-o-logical Games PoolManager's SpawnPool (PathologicalGames): see README.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	/// <summary>
	/// A pool a scene declares: its name and the prefab templates it spawns, each known by the
	/// template's name. Instances live under the pool's transform; a despawned one is inactive and is
	/// reused by the next Spawn of its prefab. Spawned objects get the message OnSpawned once active,
	/// despawned ones OnDespawned while still active.
	/// </summary>
	public class SpawnPool : MonoBehaviour
	{
		/// <summary>The name in PoolManager.Pools; empty means the GameObject's name.</summary>
		public string poolName = "";
		/// <summary>The templates (prefab assets or scene objects), spawned by their names.</summary>
		public List<Transform> prefabs = new List<Transform>();

		sealed class Instances
		{
			public readonly List<Transform> spawned = new List<Transform>();
			public readonly List<Transform> despawned = new List<Transform>();
		}

		struct DelayedDespawn
		{
			public Transform instance;
			public int spawnNumber;
			public float dueTime;
		}

		readonly Dictionary<string, Instances> byPrefab = new Dictionary<string, Instances>();
		readonly Dictionary<Transform, int> spawnNumbers = new Dictionary<Transform, int>();
		readonly List<DelayedDespawn> delayed = new List<DelayedDespawn>();
		int spawnCounter;

		void Awake()
		{
			if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name;
			PoolManager.Pools.Add(this);
		}

		void OnDestroy()
		{
			PoolManager.Pools.Remove(this);
		}

		public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
		{
			Transform template = null;
			foreach (Transform t in prefabs)
				if (t != null && t.name == prefabName) { template = t; break; }
			if (template == null)
			{
				Debug.LogError("SpawnPool " + poolName + ": no prefab named '" + prefabName + "'.");
				return null;
			}
			Instances list;
			if (!byPrefab.TryGetValue(prefabName, out list))
			{
				list = new Instances();
				byPrefab[prefabName] = list;
			}
			list.spawned.RemoveAll(t => t == null);
			list.despawned.RemoveAll(t => t == null);
			Transform instance;
			if (list.despawned.Count > 0)
			{
				instance = list.despawned[0];
				list.despawned.RemoveAt(0);
			}
			else instance = (Transform)Instantiate(template, pos, rot);
			if (instance.parent != transform) instance.SetParent(transform, true);
			instance.position = pos;
			instance.rotation = rot;
			list.spawned.Add(instance);
			spawnNumbers[instance] = ++spawnCounter;
			instance.gameObject.SetActive(true);
			instance.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
			return instance;
		}

		public void Despawn(Transform instance)
		{
			if (instance == null)
			{
				Debug.LogError("SpawnPool " + poolName + ": cannot despawn a missing instance.");
				return;
			}
			Instances list = null;
			foreach (Instances l in byPrefab.Values)
				if (l.spawned.Contains(instance)) { list = l; break; }
			if (list == null)
			{
				foreach (Instances l in byPrefab.Values)
					if (l.despawned.Contains(instance))
					{
						Debug.LogWarning("SpawnPool " + poolName + ": " + instance.name + " is already despawned.");
						return;
					}
				Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool.");
				return;
			}
			list.spawned.Remove(instance);
			list.despawned.Add(instance);
			spawnNumbers.Remove(instance);
			instance.gameObject.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
			if (instance == null) return;
			instance.gameObject.SetActive(false);
			if (instance.parent != transform) instance.SetParent(transform, true);
		}

		/// <summary>Despawns the instance after that many seconds of scaled time, unless it is despawned before.</summary>
		public void Despawn(Transform instance, float seconds)
		{
			int number;
			if (instance == null || !spawnNumbers.TryGetValue(instance, out number))
			{
				Despawn(instance);
				return;
			}
			delayed.Add(new DelayedDespawn { instance = instance, spawnNumber = number, dueTime = Time.time + seconds });
		}

		void Update()
		{
			if (delayed.Count == 0) return;
			foreach (DelayedDespawn d in delayed.ToArray())
			{
				if (d.dueTime > Time.time) continue;
				delayed.Remove(d);
				int number;
				if (d.instance != null && spawnNumbers.TryGetValue(d.instance, out number) && number == d.spawnNumber)
					Despawn(d.instance);
			}
		}
	}
}
