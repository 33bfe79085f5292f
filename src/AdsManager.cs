using UnityEngine;

/// <summary>
/// The game's ads wrapper. isUnityAdsReady follows the ad service each frame; a rewarded video's
/// result goes out as EventsManager.PostNotification(1, watched).
/// </summary>
public class AdsManager : SingletonMonoBehaviour<AdsManager>
{
	public bool isUnityAdsReady;

	void Update()
	{
		isUnityAdsReady = VideoAds.IsReady();
	}

	public void ShowVideoAds()
	{
		VideoAds.ShowVideo(watched => EventsManager.PostNotification(1, watched));
	}

	public void ShowIntersitialAds()
	{
		VideoAds.ShowInterstitial();
	}
}
