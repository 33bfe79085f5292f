/*
 * Holds one save slot's summary and writes it into five text meshes. They are found by name with
 * the slot id as suffix, so id 2 looks up "ButtonTxt2", "ChapterTxt2" and so on. The id and data
 * fields must be set before SetText runs.
 */
using UnityEngine;

public class Profile : MonoBehaviour {
	
	public int id;
	public string chapter;
	public string money;
	public string diamond;
	public string star;
	
	public bool firstTimePlay;

	public void SetText(){
		// GameObject.Find returns null when no object has that name, and then GetComponent throws,
		// so all five objects must exist for this id.
		tk2dTextMesh name = GameObject.Find("ButtonTxt"+id.ToString()).GetComponent<tk2dTextMesh>();
		tk2dTextMesh chap = GameObject.Find("ChapterTxt"+id.ToString()).GetComponent<tk2dTextMesh>();
		tk2dTextMesh mon = GameObject.Find("MoneyTxt"+id.ToString()).GetComponent<tk2dTextMesh>();
		tk2dTextMesh dia = GameObject.Find("DiamondTxt"+id.ToString()).GetComponent<tk2dTextMesh>();
		tk2dTextMesh s = GameObject.Find("StarsTxt"+id.ToString()).GetComponent<tk2dTextMesh>();

		// Ids 0–2 use their own custom name, or "Profile <id+1>" when it is empty. For example, id
		// 0 with no custom name shows "Profile 1"; any other id leaves the name text as it was.
		switch(id)
		{
			case 0:
				if(GameData.Instance.playerCustomName1 != string.Empty){
					name.text =  GameData.Instance.playerCustomName1;
				}
				else {
					name.text ="Profile "+(id+ 1).ToString();	
				}
				break;
			case 1:
				if(GameData.Instance.playerCustomName2 != string.Empty){
					name.text =  GameData.Instance.playerCustomName2;
				}
				else {
					name.text ="Profile "+(id+ 1).ToString();	
				}
				break;
			case 2:
				if(GameData.Instance.playerCustomName3 != string.Empty){
					name.text =  GameData.Instance.playerCustomName3;
				}
				else {
					name.text ="Profile "+(id+ 1).ToString();	
				}
				break;
		}
		name.Commit();

		// Only the chapter gets a prefix; money, diamonds and stars are shown exactly as the
		// strings passed in.
		chap.text = "Chapter "+chapter;
		mon.text = money;
		dia.text = diamond;
		s.text = star;

		chap.Commit();
		mon.Commit();
		dia.Commit();
		s.Commit();
	}
}
