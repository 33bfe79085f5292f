/*
 * Sends the game's analytics events. Each public method builds a new dictionary from its arguments
 * under fixed keys and logs it with AnalyticsService under one event name. The class keeps no
 * state between calls.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>The game's analytics wrapper: each call becomes one analytics event.</summary>
public class AnalyticsManager : SingletonMonoBehaviour<AnalyticsManager>
{
	public void OnAnalyticsSessionTime(int hour)
	{
		AnalyticsService.LogEvent("SessionTime", new Dictionary<string, object> { { "hour", hour } });
	}

	public void OnAnalyticsDiamondsTracking(int diamonds)
	{
		AnalyticsService.LogEvent("DiamondsTracking", new Dictionary<string, object> { { "diamonds", diamonds } });
	}

	public void OnAnalyticsCompleteLevels(int chapter, int level)
	{
		// CompleteLevels and FinishedLevels send the same chapter and level keys, so only the
		// event name tells them apart.
		AnalyticsService.LogEvent("CompleteLevels", new Dictionary<string, object> { { "chapter", chapter }, { "level", level } });
	}

	public void OnAnalyticsFinishedLevels(int chapter, int level)
	{
		AnalyticsService.LogEvent("FinishedLevels", new Dictionary<string, object> { { "chapter", chapter }, { "level", level } });
	}

	public void OnAnalyticsCompleteChapters(int chapter)
	{
		AnalyticsService.LogEvent("CompleteChapters", new Dictionary<string, object> { { "chapter", chapter } });
	}
}
