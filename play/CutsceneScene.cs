using UnityEngine;
using static Scenes;

/// <summary>
/// Builds RCCutscene: the dialog controller with its background, two characters and their names,
/// the dialog box and text, the skip button, the touch input, and the name-entry prefab it shows
/// before the third day.
/// </summary>
public static class CutsceneScene
{
	public const string Name = "RCCutscene";

	public static CutsceneController Build()
	{
		Scenes.MainCamera();

		GameObject root = new GameObject("Cutscene");
		CutsceneController cutscene = root.AddComponent<CutsceneController>();
		cutscene.background = Sprite(root, "Background");
		cutscene.character1 = Sprite(root, "Character1");
		cutscene.character2 = Sprite(root, "Character2");
		cutscene.dialogBox = Sprite(root, "DialogBox");
		cutscene.name1 = Text(root, "Name1");
		cutscene.name2 = Text(root, "Name2");
		cutscene.dialogText = Text(root, "DialogText");
		cutscene.skipButton = Child(root, "Skip Button");
		cutscene.gestureObj = new GameObject("EasyTouch");
		cutscene.gestureObj.AddComponent<EasyTouch>();

		GameObject prefab = EngineHost.Prefab("InputName");
		InputNameController input = prefab.AddComponent<InputNameController>();
		input.textWarningInputName = Child(prefab, "Warning");
		input.inputNameText = Text(prefab, "NameInput").GetComponent<tk2dTextMesh>();
		cutscene.inputNamePrefab = prefab;
		return cutscene;
	}
}
