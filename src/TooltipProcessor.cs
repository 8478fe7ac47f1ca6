/*
 * Queues a popup request through the ShowMessage overloads, which store the content and set a
 * mode. A later Update opens it: mode 0 is a single label, mode 1 is two labels with an image and
 * a count, and mode 2 is localized text wrapped into lines. When a DialogManager exists and
 * checkDialogs is true, the request waits until no dialogue is open. Each OpenWindow returns early
 * if an object with the prototype's name already exists, so at most one window is open. The new
 * window is placed under this object's parent and receives objsToPause.
 */
using UnityEngine;
using System.Collections.Generic;

public class TooltipProcessor : MonoBehaviour
{
	public Transform prototype;
	public GameObject[] objsToPause;
	/// <summary>
	/// With this false, or with no DialogManager found, a request opens on the next Update.
	/// </summary>
	public bool checkDialogs = true;
	private bool openingWindow;
	private DialogManager dlgManager;
	private string msg;
	private string msg2;
	private string group;
	private string id;
	private Sprite image;
	private int mode;
	/// <summary>
	/// Persists between calls, so the three-argument overload reuses the last count.
	/// </summary>
	private int count;

	// Use this for initialization
	void Start ()
	{
		GameObject dialogManagerObject = GameObject.FindGameObjectWithTag("DialogManager");
		if (dialogManagerObject){
			dlgManager = dialogManagerObject.GetComponent<DialogManager>();
		}
	}

	public void ShowMessage ()
	{
		openingWindow = true;
		msg = string.Empty;
		mode = 0;
	}

	public void ShowMessage (string msg)
	{
		openingWindow = true;
		this.msg = msg;
		mode = 0;
	}

	public void ShowLocalMessage (string group, string id)
	{
		openingWindow = true;
		this.group = group;
		this.id = id;
		mode = 2;
	}

	/// <summary>
	/// Example: after a call with count 5, this overload also shows "x5".
	/// </summary>
	public void ShowMessage (string msg, string msg2, Sprite image)
	{
		ShowMessage (msg, msg2, image, count);
	}

	public void ShowMessage (string msg, string msg2, Sprite image, int count)
	{
		openingWindow = true;
		this.msg = msg;
		this.msg2 = msg2;
		this.image= image;
		this.count = count;
		mode = 1;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(openingWindow)
		{
			if (dlgManager && checkDialogs){
				if (!dlgManager.DialogueOpened){
					switch(mode){
						case 0:
							OpenWindow(msg);
						break;
						case 1:
							OpenWindow(msg, msg2, image);
						break;
						case 2:
							OpenWindow(group, id);
						break;
					}
					// The flag clears only after opening, so a request made during a dialogue is
					// retried every frame. A newer ShowMessage call before then replaces the
					// pending request.
					openingWindow = false;
				} 
			} else {
				switch(mode){
					case 0:
						OpenWindow(msg);
					break;
					case 1:
						OpenWindow(msg, msg2, image);
					break;
					case 2:
						OpenWindow(group, id);
					break;
				}
				openingWindow = false;
			}
		}
	}

	private void OpenWindow (string msg)
	{
		// The name check works because each copy is renamed to prototype.name, dropping the
		// "(Clone)" suffix that Instantiate adds.
		if(GameObject.Find(prototype.name)){
			return;
		}
		
		// Defaults to "en". Only English rewrites one known message, to "Level locked"; every
		// other text passes through unchanged.
		string lang = "en";
		if (PlayerPrefs.HasKey("Language")){
			lang = PlayerPrefs.GetString("Language");
		}
		
		switch(lang){
			case "en":
				switch(msg){
					case "Уровень недоступен":
						msg = "Level locked";
						break;
				}
				break;
			case "ru":
				break;
		}
		
		Transform newWindow = Instantiate (prototype);
		newWindow.name = prototype.name;
		newWindow.parent = transform.parent;
		newWindow.GetComponent<UpriseAnimation>().callPoint = new Vector3(transform.position.x, transform.position.y, 0);
		if(newWindow.GetComponent<PauseObjects>() != null)
			newWindow.GetComponent<PauseObjects>().objectsToPause = objsToPause;
		
		// An empty msg (from the parameterless overload) keeps the prototype's own label text.
		if(msg != string.Empty)
			newWindow.FindChild("Label").GetComponent<TextMesh>().text = msg;
	}

	private void OpenWindow (string msg, string msg2, Sprite image)
	{
		if(GameObject.Find(prototype.name)){
			return;
		}
		Transform newWindow = Instantiate (prototype);
		newWindow.name = prototype.name;
		newWindow.parent = transform.parent;
		newWindow.GetComponent<UpriseAnimation>().callPoint = new Vector3(transform.position.x, transform.position.y, 0);
		newWindow.GetComponent<PauseObjects>().objectsToPause = objsToPause;

		if (newWindow.FindChild ("Label1")) {
			newWindow.FindChild ("Label1").GetComponent<TextMesh> ().text = msg;
		}
		if (newWindow.FindChild ("Label2")) {
			newWindow.FindChild ("Label2").GetComponent<TextMesh> ().text = msg2;
		}
		if (newWindow.FindChild ("Image")) {
			newWindow.FindChild ("Image").GetComponent<SpriteRenderer> ().sprite = image;
		}

		var countLabel = newWindow.FindChild("CountLabel");
		if (countLabel)
		{
			TextMesh textMesh = countLabel.GetComponent<TextMesh>();
			if (textMesh)
			{
				// Example: count 3 shows "x3"; zero or a negative count clears the label.
				if (count > 0)
				{
					textMesh.text = "x" + count.ToString();
				}
				else
				{
					textMesh.text = string.Empty;
				}
			}
		}
	}

	private void OpenWindow (string group, string id)
	{
		if (GameObject.Find (prototype.name)) {
			return;
		}
		Transform newWindow = Instantiate (prototype);
		newWindow.name = prototype.name;
		newWindow.parent = transform.parent;
		newWindow.GetComponent<PauseObjects>().objectsToPause = objsToPause;
		
		// Without a "Localization" object, the window opens with no text lines.
		if (GameObject.Find ("Localization")) {
			LocalizationManager localizationManager = GameObject.Find ("Localization").GetComponent<LocalizationManager> ();
			
			Tooltip tooltip = newWindow.GetComponent<Tooltip>();
			string s = localizationManager.Text(group, id);
			string[] words = s.Split(new char[] {' '}, System.StringSplitOptions.RemoveEmptyEntries);
			int count = 0;
			
			List<string> lines = new List<string> ();
			int lineIndex = 0;
			lines.Add(string.Empty);
			for (int i = 0; i < words.Length; i++){
				// Unlike Tips, every word, including the first, gets a leading space. Example with
				// limit 20: " hello" (6) + "world" (5) = 11 < 20, giving " hello world".
				if (lines[lineIndex].Length + words[i].Length < tooltip.symbolsLimit){
					lines[lineIndex] += " " + words[i];
				} else {
					lineIndex++;
					lines.Add(" " + words[i]);
				}
			}
			count = lines.Count;
			
			for (int i = 0; i < count; i++){
				Transform textLine = Instantiate(tooltip.textPrototype);
				RelativePositioning rp = textLine.GetComponent<RelativePositioning>();
				// Lines are spaced 5.5 units apart along y.
				rp.y += 5.5f * i;
				rp.Start();
				textLine.parent = newWindow;
				textLine.name = "Line" + i;
				textLine.GetComponent<TextMesh>().text = lines[i];
				
			}
		}
	}
}
