/*
 * Runs scripted dialogues. Each one opens when the elapsed timer passes its start time, or when a
 * matching event name arrives through OnEvent. Opening pauses the scene through PauseObjects and
 * hands every replica at once to the DialogWindowsController. When that controller reports all
 * replicas shown, the back panel hides, emptied dialogues are dropped and the scene resumes.
 * Touches that would skip a replica are ignored for firstDialogBlockDelay seconds after opening.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogManager : MonoBehaviour {
	public List<Dialogue> dialogs;

	private float timer;

	public bool DialogueOpened { get { return dialogueOpened; } }
	private bool pauseMode;
	private bool paused;
	private PauseObjects pauseObjs;
	private bool dialogueOpened;
	private DialogWindowsController windowsController;
	public float replicaLifeTime;
	private float _replicaLifeTime;
	public float firstDialogBlockDelay = 2f;

	private GameObject back;
	private int currentDialog;
	private int currentReplica;
	private bool dialogWindowShown;

	private float timetoUnBlock;
	private bool isTouchesBlocked;

	void Start () {
		pauseObjs = GetComponent<PauseObjects>();
		back = transform.FindChild("Back").gameObject;

		windowsController = GameObject.Find("DialogueWindow").GetComponent<DialogWindowsController>();
		windowsController.onAllDialogsShowed += OnAllDialogsShowed;
	}

	void Update () {
		if (Global.Instance.state != GameState.Beginning)
		{		
			// Pause is re-applied every frame while a dialogue is open, except during the
			// Beginning state.
			if (dialogueOpened &&  pauseMode) {
				pauseObjs.Pause();
			}
		}
		if (paused) {
			return;
		}
		// The timer only advances while no dialogue is open and is never reset. After one dialogue
		// closes, any other whose start time has already passed opens on the next frame. A
		// negative start time keeps a dialogue off the timer, leaving it to OnEvent.
		if (!pauseMode && dialogs.Count > 0 && !dialogueOpened) {
			timer += Time.deltaTime;
			for (int i = 0; i < dialogs.Count; i++) {
				if ((timer >= dialogs[i].startTime)
				    && (dialogs[i].startTime >= 0)) {
					OpenDialog(i);
					break;
				}
			}
		}
		if ((Time.time  > timetoUnBlock) && isTouchesBlocked)
		{
			isTouchesBlocked = false;
		}
	}

	private void LoadReplica(Replica replica) {
		if (currentDialog >= 0 && currentDialog < dialogs.Count) {
			GameObject localizationManager = GameObject.Find("Localization");
			string text = string.Empty;

			if (localizationManager) {
				LocalizationManager localization = localizationManager.GetComponent<LocalizationManager>();
				if (!localization.isStarted()) {
					localization.Start();
				}
				// The localization key is the dialogue's key name plus the replica's position (0,
				// 1, 2 and so on). Without a Localization object the text stays empty.
				text = localization.Text(dialogs[currentDialog].dialogKeyName, currentReplica.ToString());
			}

			windowsController.SendMessage(
				"OnGetReplicaData", 
				new ReplicaData(
					dialogs[currentDialog].members[replica.memberIndex].name,
				    text,
					dialogs[currentDialog].members[replica.memberIndex].portrait,
					replica.clip),
				SendMessageOptions.DontRequireReceiver
			);
			dialogWindowShown = true;

		}
	}

	public void CloseDialogueWindow() {
		// With the default delay of 2, taps in the first two seconds after a dialogue opens do
		// nothing.
		if ((dialogWindowShown) && (!isTouchesBlocked)) {
			windowsController.SkipCurrent();
		}
	}

	private void OnEvent(string eventName) {
		for (int i = 0; i < dialogs.Count; i++) {
			if (eventName == dialogs[i].eventName) {
				OpenDialog(i);
				break;
			}
		}
	}

	private void OpenDialog(int index) {
		timetoUnBlock = Time.time + firstDialogBlockDelay;
		isTouchesBlocked = true;

		currentDialog = index;
		currentReplica = 0;
		pauseMode = true;
		pauseObjs.Pause();
		// All replicas are sent in one go and removed from the list, which marks the dialogue as
		// used for the cleanup in OnAllDialogsShowed.
		while (dialogs[currentDialog].replicaList.Count > 0) {
			LoadReplica(dialogs[currentDialog].replicaList[0]);
			dialogs[currentDialog].replicaList.RemoveAt(0);
			currentReplica ++;
		}
		dialogueOpened = true;
		back.SetActive(true);
	}

	private void OnAllDialogsShowed() {
		dialogueOpened = false;
		back.SetActive(false);
		// Every shown dialogue (its replicas all sent, also one opened while another was open) is
		// removed, so none fires a second time.
		dialogs.RemoveAll(d => d.replicaList.Count == 0);
		pauseMode = false;
		pauseObjs.UnPause();
	}

	public void OnPause() {
		paused = true;
	}

	public void OnResume() {
		paused = false;
	}
}

[System.Serializable]
public class DialogueMember {
	public Sprite portrait;
	public string name;
	public Vector3 offset;
	public WindowOrientation orientation;
}

[System.Serializable]
public class Replica {
	public int memberIndex;
	public AudioClip clip;
}

public class ReplicaData {
	public string name;
	public string text;
	public Sprite portrait;
	public AudioClip audioClip;

	public ReplicaData(string name, string text, Sprite portrait, AudioClip audioClip) {
		this.name = name;
		this.text = text;
		this.portrait = portrait;
		this.audioClip = audioClip;
	}
}

[System.Serializable]
public class Dialogue {
	public string dialogKeyName;
	public float startTime;
	public string eventName;
	public List<DialogueMember> members;
	public List<Replica> replicaList;
}
