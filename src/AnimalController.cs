/*
 * Walks the animal to local x -1000 over 10 seconds and plays its sound once during each walk.
 * When the walk ends it snaps the animal back to the position captured in Awake, waits 3 or 4
 * seconds, and starts the walk again, looping for as long as the object lives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AnimalController : MonoBehaviour {

    tk2dSprite cacheSprite;
    Transform cacheTransform;
    Vector3 cacheTransformDefaultPosition;

    public string animalName;

    // Use this for initialization
    private void Awake () {
        cacheTransform = transform;

        cacheTransformDefaultPosition = transform.position;
	}

    private void Start() {
        StartCoroutine(DoMovement());
    }

    IEnumerator DoMovement() {
        cacheTransform.DOLocalMove(new Vector3(-1000,cacheTransform.position.y,cacheTransform.position.z),10,false).OnComplete(() => StartCoroutine(OnCompleteMovement()));
        // The int overload of Random.Range excludes its maximum, so this waits 1 or 2 seconds
        // while the walk tween keeps running. Likewise the later Range(3,5) waits 3 or 4 seconds.
        yield return new WaitForSeconds(UnityEngine.Random.Range(1,3));
        AudioController.Play(animalName);
    }

    IEnumerator OnCompleteMovement() {
        yield return new WaitForEndOfFrame();
        // A zero-duration tween moves the animal back at once.
        cacheTransform.DOLocalMove(new Vector3(cacheTransformDefaultPosition.x, cacheTransformDefaultPosition.y, cacheTransformDefaultPosition.z), 0, false);

        yield return new WaitForSeconds(UnityEngine.Random.Range(3,5));
        StartCoroutine(DoMovement());

    }

    float RandomizeVar(float min, float max) {
        return UnityEngine.Random.Range(min,max);
    }
}
