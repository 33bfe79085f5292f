/*
 * Parses the dialog XML in GameAsset once, when the singleton wakes, into dialogData: one list per
 * scene element, one dictionary per child of that scene, keyed by the recognized child tag names.
 * Readers index it as dialogData[scene][event][tag], for example dialogData[0][2]["text"] for the
 * third event of the first scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class LoadXmlData : SingletonMonoBehaviour<LoadXmlData> {

	public TextAsset GameAsset;

	public List<List<Dictionary<string, string>>> dialogData;



	protected override void  Awake ()
	{
		base.Awake();
		GetDialog();
	}
	

	public void GetDialog()
	{
		XmlDocument doc = new XmlDocument();   
		// With no resolver, external DTDs or entities named in the asset are not fetched.
		doc.XmlResolver = null;
		doc.LoadXml(GameAsset.text);
		
		XmlNodeList sceneList = doc.GetElementsByTagName("scene"); //xml總清單

		Dictionary<string, string> DialogItems;
		List<Dictionary<string, string>> data_A;  //chapter A
		List<List<Dictionary<string, string>>> _dialogList = new List<List<Dictionary<string, string>>>();

		foreach(XmlNode scene in sceneList){

			XmlNodeList eventList = scene.ChildNodes;
			data_A = new List<Dictionary<string, string>>();

			//掃描scene內Event
			foreach(XmlNode evnt in eventList){

				XmlNodeList evntList = evnt.ChildNodes;
				DialogItems = new Dictionary<string, string>();

				foreach(XmlNode dialog in evntList){
					// Tags other than the seven listed are skipped; a tag repeated within one
					// event makes Add throw.
					switch(dialog.Name){
					case "bg":
						DialogItems.Add("bg",dialog.InnerText);
						break;
					case "char1":
						DialogItems.Add("char1",dialog.InnerText);
						break;
					case "emo1":
						DialogItems.Add("emo1",dialog.InnerText);
						break;
					case "char2":
						DialogItems.Add("char2",dialog.InnerText);
						break;
					case "emo2":
						DialogItems.Add("emo2",dialog.InnerText);
						break;
					case "pos":
						DialogItems.Add("pos",dialog.InnerText);
						break;
					case "text":
						DialogItems.Add("text",dialog.InnerText);
						break;

					}
				}
				data_A.Add(DialogItems);
			}
			_dialogList.Add(data_A);
		}
		dialogData = _dialogList;
	}





	
	

	
}
