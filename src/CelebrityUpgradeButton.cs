/*
 * Shows the current chapter's celebrity container as bought or not bought, and opens the celebrity
 * upgrade window when pressed. The sprite is set in Start, and again on any RefreshContainer
 * message whose data array holds this ItemType and then ItemIndex. A press does nothing while the
 * inspector window is open. Otherwise it sends the open state and then TryUpdateItemList, with
 * ItemIndex first and ItemType second.
 */
using UnityEngine;
using com.ootii.Messages;

public class CelebrityUpgradeButton : MonoBehaviour {

	public int ItemIndex;
	public int ItemType;
	public tk2dSprite ContainerSprite;
	public int currentChapter;
	int[] objectData;
	
	void OnDestroy()
	{
		MessageDispatcher.RemoveListener ("RefreshContainer", RefreshContainer, true);
	}
	
	void Awake()
	{
		MessageDispatcher.AddListener ("RefreshContainer", RefreshContainer, true);
		if (ContainerSprite == null)
		{
			ContainerSprite = GetComponent<tk2dSprite>();
		}
	}
	
	// Use this for initialization
	void Start () 
	{			
		currentChapter = LevelData.Instance.chapter;
		
		CheckContainerLevel();
	}
	
	void RefreshContainer(IMessage objValue)
	{
		objectData = (int[]) objValue.Data;
		if (objectData[0] == ItemType && objectData[1] == ItemIndex)
		{
			CheckContainerLevel(); 
		}
	}
	
	void CheckContainerLevel()  
	{
		if (GameData.Instance.PurchasedArtists[currentChapter])
		{
			// When chapter 2 is bought, this gives "2_99_0_1".
			ContainerSprite.SetSprite(currentChapter+"_99_0_1");
		}
		else
		{	
			ContainerSprite.SetSprite(currentChapter+"_99_0_0");
		}
	}
	
	public void CelebrityButtonPressed()
	{
        if(!UpgradeInspector.Instance.isWindowOpened)
        {
		    MessageDispatcher.SendMessage(gameObject,"UpdateCelebrityWindowState","OPEN",0.0f);
		    MessageDispatcher.SendMessage(gameObject,"TryUpdateItemList",new int[]{ItemIndex,ItemType},0.0f);
        }
	}
}
