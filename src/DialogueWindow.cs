/*
 * Fills a dialogue window from a ReplicaData message. It sets the portrait and splits the text
 * into lines of about symbolsLimit characters. For more than two lines it stretches the middle and
 * bottom pieces, then creates one text object per line from the prototype. A later Right
 * orientation message right-anchors and mirrors those line objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogueWindow : MonoBehaviour {
	public Transform textLinePrototype;

	private int lineCount;
	public int symbolsLimit = 15;

	private float heightMultiplier = 4.5f;

	private void OnGetReplicaData(ReplicaData data) {
		if (data == null) {
			return;
		}
		if (data.portrait != null) {
			transform.FindChild("Portrait").GetComponent<SpriteRenderer>().sprite = data.portrait;
		}
		if (data.text != null) {
			List<string> lines = SplitToLines(data.text, symbolsLimit);
			lineCount = lines.Count;
			AdaptWindow(lineCount);
			for (int i = 0; i < lineCount; i ++) {
				Transform line = Instantiate(textLinePrototype);
				RelativePositioning rp = line.GetComponent<RelativePositioning>();
				// Each line is offset a further 5.5 in its relative layout y; Start re-applies the
				// layout after the change.
				rp.y += i*5.5f;
				rp.Start();
				line.parent = transform.FindChild("Text");
				line.name = "Line" + i.ToString();
				line.GetComponent<TextMesh>().text = lines[i];
				RenderLayer layer = line.gameObject.AddComponent<RenderLayer>();
				layer.sortingLayer = "GUI";
				layer.order = 9;
			}
		}
	}

	private void AdaptWindow(int lineCount) {
		//Resizing
		if (lineCount > 2) {
			Transform mid = transform.FindChild("mid");
			// Growth adds to the current size. With 3 lines the middle gains 13.5 in height and
			// moves 4.5, and the bottom moves 9.
			mid.GetComponent<SpriteSizing>().height += lineCount * heightMultiplier;
			mid.GetComponent<RelativePositioning>().y += (lineCount - 1)*heightMultiplier/2;
			mid = transform.FindChild("bot");
			mid.GetComponent<RelativePositioning>().y += (lineCount - 1)*heightMultiplier;
		}

		//Positioning
		//doing so because we've resized the content already
		foreach(Transform child in transform) {
			if (child.GetComponent<RelativePositioning>()) {
				child.GetComponent<RelativePositioning>().Start();
			}
		}
	}

	private List<string> SplitToLines(string text, int lineLength) {
		string[] words = text.Split(new char[]{' '}, System.StringSplitOptions.RemoveEmptyEntries);
		List<string> lines = new List<string>();
		int lineIndex = 0;
		lines.Add(string.Empty);
		for (int counter = 0; counter < words.Length; counter ++) {
			// Greedy fill with a leading space before each word. With limit 15, "hello world
			// again" becomes " hello world" and " again", since 12 + 5 is not below 15.
			if (lines[lineIndex].Length + words[counter].Length < lineLength) {
				lines[lineIndex] += " " + words[counter];
			} else {
				lineIndex ++;
				lines.Add(" " + words[counter]);
			}
		}
		return lines;
	}

	private void OnSetWindowOrientation(WindowOrientation orintation) {
		if (orintation == WindowOrientation.Right) {
			for (int i = 0; i < lineCount; i ++) {
				Transform line = transform.FindChild("Text").FindChild("Line" + i.ToString());
				if (line) {
					line.GetComponent<TextMesh>().anchor = TextAnchor.MiddleRight;
					line.localScale = new Vector3(-line.localScale.x, line.localScale.y, line.localScale.z);
				}
			}
		}
	}

}
