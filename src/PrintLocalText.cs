/*
 * Shows a localized text as word-wrapped lines, each a clone of textPrototype parented to this
 * object. It rebuilds the lines whenever the LocalizationManager's current language changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrintLocalText : MonoBehaviour {

	public Transform textPrototype;
	public string group;
	public string id;
	public int symbolsLimit;
	public float offsetY;
	public float startPosY;
	public float startPosX;

	bool started;
	LocalizationManager localManager;
	LangType prevLang;


	void Start () {
		if(GameObject.Find("Localization"))
		{
			localManager = GameObject.Find("Localization").GetComponent<LocalizationManager>();
			UpdateText();
		}

		started = true;
	}
	
	// Update is called once per frame
	void Update () {

		if(!started)
			Start();

		// Without a Localization object in the scene there is no text to follow.
		if(localManager && prevLang != localManager.currentLanguage)
		{
			ClearText();
			UpdateText();
		}
	}

	void UpdateText()
	{
		var texts = localManager.Text(group, id);
		if(texts == null)
			return;

		var words = texts.Split(new char[]{' '}, System.StringSplitOptions.RemoveEmptyEntries);
		var result = new List<string>();
		var line = 0;
		result.Add(string.Empty);
		for(int i = 0; i < words.Length; ++i)
		{
			if(result[line].Length + words[i].Length < symbolsLimit)
			{
				//add word
				result[line] += " " + words[i] + " ";
			}
			else
			{
				line++;
				result.Add(" " + words[i]);
			}
		}

		var count = result.Count;
		for(int i = 0; i < count; ++i)
		{
			var lineObj = GameObject.Instantiate(textPrototype);
			var rel = lineObj.GetComponent<RelativePositioning>();
			// Clones with RelativePositioning are stacked 5.5 units apart through it; other clones
			// are placed at startPosX/startPosY, stepping down by offsetY per line.
			if(rel)
			{
				rel.y += i * 5.5f;
				rel.Start();
				lineObj.parent = this.transform;
			}
			else
			{
				lineObj.parent = transform;
				lineObj.transform.localPosition = new Vector3(startPosX, startPosY - offsetY * i, 0);
			}
			lineObj.name = "Line" + i.ToString();
			lineObj.GetComponent<TextMesh>().text = result[i];
		}

		// Set only after a successful build, so a null text leaves prevLang as it was, and Update
		// clears and retries every frame.
		prevLang = localManager.currentLanguage;
	}

	void ClearText()
	{
		// Only children whose names contain "Line" and that carry a TextMesh are removed; other
		// children stay.
		foreach(Transform c in transform)
		{
			if(c.name.Contains("Line") && c.GetComponent<TextMesh>())
				Destroy(c.gameObject);
		}
	}
}
