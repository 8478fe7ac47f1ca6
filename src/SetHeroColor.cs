/*
 * Tints every listed sprite part with the chosen colour when activated, and saves the colour's
 * red, green and blue to PlayerPrefs.
 */
using UnityEngine;

public class SetHeroColor : Activatable
{
	public SpriteRenderer[] parts;
	public Color color;

	public override void Activate()
	{
		foreach (var part in parts)
		{
			part.color = color;
		}

		// Saved as "r|g|b|" with a trailing separator, so pure white becomes "1|1|1|".
		var text = string.Format("{0}|{1}|{2}|", color.r, color.g, color.b); 
		PlayerPrefs.SetString("Hero.color", text);
	}
}
