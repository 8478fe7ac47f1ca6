/*
 * Wraps a TextMesh's text at a width counted in characters. FixedUpdate re-wraps only when the
 * text differs from what it last wrote, and the component removes itself when no TextMesh is
 * present. The static FormatText overloads do the wrapping and can be called on any string.
 */
using UnityEngine;

public class WordWrapper : MonoBehaviour 
{
	public float lineWidth;
	public bool updatesEnabled = true;
	
	private string oldText;
	private TextMesh textMesh;
	
	// Use this for initialization
	void Start () 
	{
		this.textMesh = this.GetComponent<TextMesh>();
		if (this.textMesh) 
		{
		} else {
			Destroy(this);
		}
	}
	
	void FixedUpdate()
	{
		if (!updatesEnabled) return;
		
		if (this.textMesh == null)
		{
			Destroy(this);
			return;
		}
		
		if (this.oldText != this.textMesh.text) 
		{
			textMesh.text = FormatText(textMesh.text, this.lineWidth);
			this.oldText = this.textMesh.text;
		}
	}
	
	public static void FormatText(string text, TextMesh textObj, float lineWidth)
	{
		textObj.text = string.Empty;
		string t = FormatText(text, lineWidth);
		textObj.text = t;
	}
	
	public static string FormatText(string text, float lineWidth)
	{
		return FormatText(text, lineWidth, 1);
	}
	
	public static string FormatText(string text, float lineWidth, int indentsCount)
	{
		string[] words = text.Split(new char[] {' '}, System.StringSplitOptions.RemoveEmptyEntries);
		string result = string.Empty;
		int cSum = 0, lines = 0;
		//Cut by word
		string indents = Indents(indentsCount);
		foreach (string word in words)
		{
			// Each word costs its length plus one. With width 10, 'aaa bbbb cc' reaches 4, then 9,
			// and 'cc' would make 12, so 'cc' starts a new line after indentsCount newlines. A
			// word longer than the width is placed whole.
			if (cSum + word.Length + 1 <= lineWidth)
			{
				if (result == string.Empty) result = word;
				else result += " " + word;
				cSum += word.Length + 1;
			}
			else
			{
				lines ++;
				if (result == string.Empty) result = word;
				else result = result + indents + word;
				cSum = word.Length + 1;
			}
		}		
		
		return result;
	}
	
	public static string Indents(int indentsCount)
	{
		return new string('\n', indentsCount);
	}
}
