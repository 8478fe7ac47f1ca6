/*
 * On activation, waits 0.1 seconds and then tints each listed object. SetColor recolors every
 * SpriteRenderer and TextMesh on the object and on its children.
 */
using UnityEngine;
using System;

public class ColorCorrection : Activatable {

	/// <summary>
	/// Pairs a target transform with the color to apply to it.
	/// </summary>
	[Serializable]
	public class Element
	{
		public Transform obj;
		public Color color;
	}
	
	public Element[] objs;
	// Use this for initialization
	public override void Activate() {
		
		Invoke("DelayedActivate", 0.1f);
	}
	
	public static void SetColor(Transform obj, Color color)
	{
		foreach(SpriteRenderer spriteRenderer in obj.GetComponentsInChildren<SpriteRenderer>())
		{
			spriteRenderer.color = color;
		}
		
		foreach(TextMesh textMesh in obj.GetComponentsInChildren<TextMesh>())
		{
			textMesh.color = color;
		}
	}
	
	void DelayedActivate()
	{
		foreach(Element element in objs)
		{
			SetColor(element.obj, element.color);
		}
	}
}
