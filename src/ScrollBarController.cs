/*
 * Moves this object along y so that its place between scrollbarMinY and scrollbarMaxY mirrors the
 * scroll camera's place between cameraMinY and cameraMaxY. OnEnable starts a loop that updates
 * every 0.15 s, and OnDisable and OnDestroy stop it.
 */
using UnityEngine;
using System.Collections;
using Edelweiss.Coroutine;
public class ScrollBarController : MonoBehaviour {
	
	public GameObject Scrollcamera;
	public float cameraMinY;
	public float cameraMaxY;
	public float scrollbarMinY;
	public float scrollbarMaxY;
	private float cameraHeight;
	private float scrollbarHeight;
	private bool scrollbarUpdateIsRunning = false;
	private float cameraY;
	private float scrollbarY;
	private Vector3 scrollbarNewPos;
	private Transform cacheTransform;
	private Transform scrollCameraCacheTransform;
	private SafeCoroutine ScrollBarSafeCoroutine;

	void Awake()
	{
		cacheTransform = transform;
		scrollCameraCacheTransform = Scrollcamera.transform;
	}
	void OnEnable () 
	{
		ScrollBarSafeCoroutine = this.StartSafeCoroutine(ScrollbarUpdate());
	}
	
	void OnDisable()
	{
		if(ScrollBarSafeCoroutine != null && ScrollBarSafeCoroutine.IsRunning)
			ScrollBarSafeCoroutine.Stop();
		scrollbarUpdateIsRunning = false;
	}
	
	void OnDestroy()
	{
		if(ScrollBarSafeCoroutine != null && ScrollBarSafeCoroutine.IsRunning)
			ScrollBarSafeCoroutine.Stop();
		scrollbarUpdateIsRunning = false;
	}
	
	IEnumerator ScrollbarUpdate()
	{
		scrollbarUpdateIsRunning = true;
		
		while (scrollbarUpdateIsRunning)
		{
			// Both ranges are recomputed on every pass, so changes to the public bounds apply on
			// the next tick.
			cameraHeight = (cameraMaxY - cameraMinY);
			scrollbarHeight = (scrollbarMaxY - scrollbarMinY);
			
			cameraY = (scrollCameraCacheTransform.position.y - cameraMinY);
			
			// Linear map. With a camera range of 0 to 1000, a bar range of 100 to 300 and the
			// camera at 250, the result is 200*250/1000+100 = 150. The camera is not clamped, so a
			// camera outside its range puts the bar outside its range.
			scrollbarY = (((scrollbarHeight) * cameraY) / cameraHeight) + scrollbarMinY;
			
			// Only y changes; x and z keep their current values.
			scrollbarNewPos = new Vector3(cacheTransform.position.x, scrollbarY, cacheTransform.position.z);
			
			cacheTransform.position = scrollbarNewPos;
			
			yield return new WaitForSeconds(0.15f);
		}
	}
}
