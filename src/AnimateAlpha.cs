using UnityEngine;
using DG.Tweening;

/// <summary>
/// Tweens the alpha of a tk2d sprite, or a tk2d text mesh if there is no sprite, from its current
/// value to alphaValue1; with isPingPong it then swaps the two targets and tweens back, looping
/// until the object is destroyed.
/// </summary>
public class AnimateAlpha : MonoBehaviour {
	public float alphaValue1;
	public float alphaValue2;
	public float animationTime;
	public bool isPingPong;
	
	tk2dBaseSprite SpriteToAnimate;
	tk2dTextMesh TextToAnimate;
	
	float ObjectAlphaValue;
	
	void Awake(){
		if (GetComponent<tk2dBaseSprite>()){
			SpriteToAnimate = GetComponent<tk2dBaseSprite>();
			ObjectAlphaValue = SpriteToAnimate.color.a;
		}
		else if (GetComponent<tk2dTextMesh>()){
			TextToAnimate = GetComponent<tk2dTextMesh>();
			ObjectAlphaValue = TextToAnimate.color.a;
		}
	}
	
	// Use this for initialization
	void Start () {
		StartAnimateDoTween(alphaValue1);
	}
	
	void StartAnimateDoTween(float alphaTo){
		// The tween uses the "Splash" id, so killing that id stops every AnimateAlpha at once.
		DOTween.To(()=> ObjectAlphaValue, (alpha) => ObjectAlphaValue = alpha, alphaTo, animationTime)
			.SetId("Splash")
				.OnUpdate(() => OnTweenUpdate(ObjectAlphaValue))
			.OnComplete(OnTweenComplete);
	}
	
	void OnTweenUpdate(float newValue){
		if (SpriteToAnimate != null){
			SpriteToAnimate.color = new Color(SpriteToAnimate.color.r, SpriteToAnimate.color.g, SpriteToAnimate.color.b, newValue);
		}else if (TextToAnimate != null){
			TextToAnimate.color = new Color(TextToAnimate.color.r, TextToAnimate.color.g, TextToAnimate.color.b, newValue);
		}
	}
	
	void OnTweenComplete(){
		if (isPingPong && this != null){
			float temp = alphaValue1;
			alphaValue1 = alphaValue2;
			alphaValue2 = temp;
			StartAnimateDoTween(alphaValue1);
		}
	}
}
