using UnityEngine;

/// <summary>The game's Twitter wrapper: a post's result goes out as EventsManager.PostNotification(0, posted).</summary>
public class SocialController : SingletonMonoBehaviour<SocialController>
{
	public void PostToTwitter(string text)
	{
		TwitterShare.Post(text, posted => EventsManager.PostNotification(0, posted));
	}
}
