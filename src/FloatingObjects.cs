/*
 * When spawned, returns to the "thumbs" pool after duration seconds, if duration is positive.
 */
using UnityEngine;
using PathologicalGames;

public class FloatingObjects : MonoBehaviour {
	public float duration;

	void OnSpawned(){
		if(duration > 0.0f){
			PoolManager.Pools["thumbs"].Despawn(transform, duration);
		}
	}
}
