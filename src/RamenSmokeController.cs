using UnityEngine;
using DG.Tweening;

/// <summary>
/// Fades the smoke alpha between 0.2 and 1 over 5 s each way, looping forever, with each tween's
/// completion starting the other, until the smoke is destroyed.
/// </summary>
public class RamenSmokeController : MonoBehaviour 
{
    private tk2dBaseSprite SmokeSprite;
    private float SpriteColorAlpha;

    void Awake()
    {
        SmokeSprite = GetComponent<tk2dBaseSprite>();
    }

	void Start () 
	{
        SpriteColorAlpha = SmokeSprite.color.a;
        FadeOut();
	}

    void FadeOut()
    {
        DOTween.To(() => SpriteColorAlpha, x => SpriteColorAlpha = x, 0.2f, 5f).SetId(this).OnUpdate(() =>
        {
            Fading(SpriteColorAlpha);
        }).OnComplete(FadeIn);
    }

    void FadeIn()
    {
        DOTween.To(() => SpriteColorAlpha, x => SpriteColorAlpha = x, 1f, 5f).SetId(this).OnUpdate(() =>
        {
            Fading(SpriteColorAlpha);
        }).OnComplete(FadeOut);
    }

    void OnDestroy()
    {
        DOTween.Kill(this);
    }

    void Fading(float newAlpha)
    {
        // The tint is forced to white; only alpha comes from the tween, clamped to 0–1.
        SmokeSprite.color = new Color(1f, 1f, 1f, Mathf.Clamp01(newAlpha));
    }
}
