// Plain stand-ins for the outside services the game's wrappers talk to (the app store's billing,
// video ads, analytics, the phone's local notifications, Twitter). Each records what it is asked and
// answers as a service with nothing behind it would: billing answers unpaid, no ad is ready, nobody
// is signed in. See README.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The app store's billing: every purchase fails as unpaid, unless a test approves it. Like a store,
/// it answers later, not within the call: at the second frame after the request.
/// </summary>
public static class StoreBilling
{
	/// <summary>Product ids asked for since the last reset.</summary>
	public static readonly List<string> Requests = new List<string>();
	static bool approveForTest;
	static readonly List<Action> waiting = new List<Action>();
	static readonly List<Action> due = new List<Action>();
	static GameObject driver;

	static StoreBilling()
	{
		EngineHost.Resetting += () => { Requests.Clear(); approveForTest = false; waiting.Clear(); due.Clear(); driver = null; };
	}

	/// <summary>Only a test calls this: the next purchases are answered as paid.</summary>
	public static void ApproveNextPurchasesForTest(bool approve) { approveForTest = approve; }

	public static void Purchase(string productId, Action<string> onPaid, Action<string> onFailed)
	{
		Requests.Add(productId);
		bool paid = approveForTest;
		AnswerLater(() => { if (paid) onPaid(productId); else onFailed("Payment for " + productId + " was not made."); });
	}

	/// <summary>The store keeps no purchase for this player, so it has nothing to restore.</summary>
	public static void Restore(Action<string[]> onRestored, Action<string> onFailed)
	{
		Requests.Add("restore");
		AnswerLater(() => onFailed("No purchases to restore."));
	}

	static void AnswerLater(Action answer)
	{
		waiting.Add(answer);
		if (driver != null) return;
		driver = new GameObject("StoreBillingStub");
		UnityEngine.Object.DontDestroyOnLoad(driver);
		driver.AddComponent<StoreBillingDriver>();
	}

	/// <summary>Each frame: gives the answers that waited a frame, and lets the newer ones wait.</summary>
	internal static void Answer()
	{
		Action[] answers = due.ToArray();
		due.Clear();
		due.AddRange(waiting);
		waiting.Clear();
		foreach (Action answer in answers) answer();
	}
}

/// <summary>The hidden object whose Update gives the billing's answers.</summary>
internal sealed class StoreBillingDriver : MonoBehaviour
{
	void Update() { StoreBilling.Answer(); }
}

/// <summary>Video and interstitial ads: no ad is ever ready, and a show request ends unwatched.</summary>
public static class VideoAds
{
	public static readonly List<string> Requests = new List<string>();

	static VideoAds()
	{
		EngineHost.Resetting += () => Requests.Clear();
	}

	public static bool IsReady() { return false; }

	public static void ShowVideo(Action<bool> onFinished)
	{
		Requests.Add("video");
		onFinished(false);
	}

	public static void ShowInterstitial() { Requests.Add("interstitial"); }
}

/// <summary>Analytics: each event is recorded with its parameters.</summary>
public static class AnalyticsService
{
	public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();

	static AnalyticsService()
	{
		EngineHost.Resetting += () => Events.Clear();
	}

	public static void LogEvent(string name, Dictionary<string, object> parameters)
	{
		Events.Add(new KeyValuePair<string, Dictionary<string, object>>(name, parameters));
	}
}

/// <summary>The phone's local notifications: scheduled ones are recorded; none is ever shown.</summary>
public static class LocalNotifications
{
	public struct Scheduled
	{
		public string text;
		public TimeSpan delay;
		public bool repeats;
	}

	public static readonly List<Scheduled> Pending = new List<Scheduled>();

	static LocalNotifications()
	{
		EngineHost.Resetting += () => Pending.Clear();
	}

	public static void Schedule(string text, TimeSpan delay, bool repeats)
	{
		Pending.Add(new Scheduled { text = text, delay = delay, repeats = repeats });
	}

	public static void CancelAll() { Pending.Clear(); }
}

/// <summary>Twitter: nobody is signed in, so every post fails; posts are recorded.</summary>
public static class TwitterShare
{
	public static readonly List<string> Posts = new List<string>();

	static TwitterShare()
	{
		EngineHost.Resetting += () => Posts.Clear();
	}

	public static void Post(string text, Action<bool> onFinished)
	{
		Posts.Add(text);
		onFinished(false);
	}
}
