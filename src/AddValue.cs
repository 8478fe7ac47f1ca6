/*
 * On activation, adds value to the number shown in textMesh. Only when the sum stays within min
 * and max, both inclusive, does it update the text and send the step, cast to int, as
 * OnValueUpdate to every set receiver. OnReset shows "0" again.
 */
using UnityEngine;

public class AddValue : Activatable
{	
	public TextMesh textMesh;
	public float value;				// configurable
	public float min;
	public float max;

	public GameObject[] receivers;

	public override void Activate()
	{
		if (textMesh)
		{
			float textMeshValue = 0;
			// Unparsable text counts as 0. With text "3", value 1 and max 3, the sum 4 is rejected
			// and nothing changes.
			float.TryParse(textMesh.text, out textMeshValue);
			
			float newValue = textMeshValue + value;
			if(newValue >= min && newValue <= max)
			{
				textMesh.text = newValue.ToString();
				
				foreach(GameObject obj in receivers)
				{
					if (obj)
					{
						// The step is truncated, not the new total, so a value of 1.5 sends 1.
						obj.SendMessage("OnValueUpdate", (int)this.value, SendMessageOptions.DontRequireReceiver);
					}
				}
				
			}
		}
	}
	
	void OnReset()
	{
		if (textMesh)
		{
			textMesh.text = "0";
		}
	}
}
