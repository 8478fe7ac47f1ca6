using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Content and widgets of one dialog window.
/// </summary>
[Serializable]
public class DialogData
{
	public Image icon;
	public Text text;
	public AudioClip audioClip;
	public Image dialogImage;
}
