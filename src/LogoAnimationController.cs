/*
 * Runs an endless logo intro: the object bobs between its height and y = −90, two spotlights swing
 * back and forth, the star animation plays, and the neon and title overlays blink on repeating
 * timers.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class LogoAnimationController : MonoBehaviour
{
    public Transform[] Spotlight;
    Transform cacheTransform;
    public tk2dSpriteAnimator StarAnimation, TitleAnimation;
    public GameObject NeonAnimation, TitleGO;
    public float TitleAnimationDelay, NeonAnimationDelay;

    void Awake()
    {
        cacheTransform = transform;
    }

    void Start()
    {
        // With −1 loops the yoyo repeats forever, 0.75 s each way.
        cacheTransform.DOMoveY(-90f, 0.75f).SetLoops(-1, LoopType.Yoyo);

        StartCoroutine(ToogleNeonAnimation());
        StartCoroutine(ToogleTitleAnimation());
        StarAnimation.Play();

        // The title loop continues through this callback: each completed clip hides the title and
        // starts the delay coroutine again.
        TitleAnimation.AnimationCompleted = TitleAnimationCompleted;

        //Rotate Spotlight
        Spotlight[0].DOLocalRotate(new Vector3(0f, Spotlight[0].eulerAngles.y, 0f), 1f).SetLoops(-1, LoopType.Yoyo);

        Spotlight[1].DOLocalRotate(new Vector3(0f, Spotlight[1].eulerAngles.y, 0f), 1f).SetLoops(-1, LoopType.Yoyo);
    }
    IEnumerator ToogleNeonAnimation()
    {
        yield return new WaitForSeconds(NeonAnimationDelay);
        NeonAnimation.SetActive(true);

        yield return new WaitForSeconds(1f);

        NeonAnimation.SetActive(false);
        // Restarts itself, so the neon shows for 1 s out of every NeonAnimationDelay + 1 s.
        StartCoroutine(ToogleNeonAnimation());
    }

    IEnumerator ToogleTitleAnimation()
    {
        yield return new WaitForSeconds(TitleAnimationDelay);
        
        TitleGO.SetActive(true);
        TitleAnimation.Play();

        yield return new WaitForSeconds(1f);

    }
    void TitleAnimationCompleted(tk2dSpriteAnimator TitleAnim, tk2dSpriteAnimationClip TitleClip)
    {
        TitleGO.SetActive(false);
        StartCoroutine(ToogleTitleAnimation());
    }
}
