using UnityEngine;

/// <summary>
/// Builds RCEnding: the ending controller with the hero picture (tapped to leave) and the ending
/// text, hidden until the controller shows it.
/// </summary>
public static class EndingScene
{
	public const string Name = "RCEnding";

	public static EndingController Build()
	{
		Scenes.MainCamera();

		EndingController ending = new GameObject("Ending").AddComponent<EndingController>();
		ending.mainChar = new GameObject("MainChar");
		ending.mainChar.AddComponent<tk2dSprite>();
		ending.endingText = new GameObject("EndingText");
		ending.endingText.AddComponent<tk2dTextMesh>();
		ending.endingText.SetActive(false);
		return ending;
	}
}
