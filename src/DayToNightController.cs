using UnityEngine;
using Edelweiss.Coroutine;
using DG.Tweening;

public class DayToNightController : MonoBehaviour {

	tk2dBaseSprite cacheSprite;
	float DayNightValue = 1f;

	void Awake(){
		cacheSprite = GetComponent<tk2dBaseSprite>();
	}

	void OnEnable(){
		EventsManager.onStartSpawnE += OnStartGame;
	}
	
	void OnDisable(){
		EventsManager.onStartSpawnE -= OnStartGame;	
	}

	/// <summary>
	/// Fades the sprite from fully opaque to transparent over 120 seconds once spawning starts,
	/// or until the sprite is destroyed.
	/// </summary>
	void OnStartGame(){
		DOTween.To(()=> DayNightValue, (alpha) => DayNightValue = alpha, 0, 120)
			.SetId(this)
			.OnUpdate(()=> Fading(DayNightValue));
	}

	void OnDestroy(){
		DOTween.Kill(this);
	}
	
	void Fading(float newAlpha){
		cacheSprite.color = new Color(1,1,1,Mathf.Clamp01(newAlpha));
	}
}
