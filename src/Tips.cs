/*
 * Shows one randomly chosen localized tip, word-wrapped into separate TextMesh lines under one of
 * two child templates, depending on whether the tip has an image. Update watches the "Language"
 * preference, and when it changes, Clear removes the old lines and LoadTips builds a new tip.
 * LoadTips returns silently when there is no "Localization" object or no text for the chosen id.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;

[Serializable]
public class Tip
{
	public string tipTextId;
	public Sprite image;
}

public class Tips : MonoBehaviour {
	public Tip[] tips;
	public Transform textPrototype;
	/// <summary>
	/// A word joins the current line only while the line length plus the word length stays below
	/// this limit.
	/// </summary>
	public int symbolsLimit = 30;
	
	private string currentLang;
	private Transform infoTemplate;
	
	// Use this for initialization
	void Start () {
		LoadTips();
	}
	
	// Update is called once per frame
	void Update () {
		// currentLang starts as null, so the first frame with a saved language rebuilds the tip
		// once more after Start.
		if (PlayerPrefs.HasKey("Language")){
			string lang = PlayerPrefs.GetString("Language");
			if (currentLang != lang){
				currentLang = lang;
				Clear();
				LoadTips();
			}
		}
	}
	
	private void LoadTips(){
		if(tips.Length > 0){
			int tipId = UnityEngine.Random.Range(0, tips.Length);
			
			LocalizationManager localizationManager = null;
			if (GameObject.Find("Localization")){
				localizationManager = GameObject.Find("Localization").GetComponent<LocalizationManager>();
			}
			
			if (localizationManager == null){
				return;
			}
			localizationManager.UpdateCurrentLanguage();
			
			string s = localizationManager.Text("Tips", tips[tipId].tipTextId);
			if (s == null){
				return;
			}
			
			string[] words = s.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
			List<string> lines = new List<string> ();
			int lineIndex = 0;
			lines.Add(string.Empty);
			for (int i = 0; i < words.Length; i++){
				if (lines[lineIndex].Length + words[i].Length < symbolsLimit){
					if (lines[lineIndex].Length != 0){
						lines[lineIndex] += " ";
					}
					lines[lineIndex] += words[i];
				} else {
					lineIndex++;
					lines.Add(" " + words[i]);
				}
			}
			
			int count = lines.Count;
			
			if (tips[tipId].image){
				// "mode1" has an Image child that receives the sprite. "mode0" is the text-only
				// layout.
				infoTemplate = transform.FindChild("Tip").FindChild("mode1");
				infoTemplate.FindChild("Image").GetComponent<SpriteRenderer>().sprite = tips[tipId].image;
			} else {
				infoTemplate = transform.FindChild("Tip").transform.FindChild("mode0");
			}
			
			for (int i = 0; i < count; i++){
				Transform t = Instantiate(textPrototype);
				RelativePositioning rp = t.GetComponent<RelativePositioning>();
				// Each line sits 8.5 units further along y than the one before it. Start is called
				// by hand so the offset takes effect at once.
				rp.y += 8.5f * i;
				rp.Start();
				t.parent = infoTemplate;
				t.name = "Line" + i;
				t.GetComponent<TextMesh>().text = lines[i];
			}
			infoTemplate.gameObject.SetActive(true);
		}
	}
	
	private void Clear(){
		if (infoTemplate == null){
			return;
		}
		// Only children whose name contains "Line" are removed. Destroy is deferred to the end of
		// the frame. The template is hidden, as the next tip may use the other one.
		infoTemplate.gameObject.SetActive(false);
		foreach (Transform line in infoTemplate){
			if (line.name.Contains("Line")){
				Destroy(line.gameObject);
			}
		}
	}
}
