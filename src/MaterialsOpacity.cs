/*
 * Sets the alpha of every listed material to defaultValue on Awake, then each frame forces it to
 * value, writing the color only when the alpha differs.
 */
using UnityEngine;

public class MaterialsOpacity : MonoBehaviour 
{
	public Material[] materials;
	public float defaultValue;
	public float value;

	void Awake()
	{
		ResetOpacity();
	}

	void Update()
	{
		foreach(Material m in materials)
		{
			Color col = m.color;
			if(col.a != value)
			{
				col.a = value;
				m.color = col;
			}
		}
	}


	public void ResetOpacity()
	{
		foreach(Material m in materials)
		{
			Color col = m.color;
			col.a = defaultValue;
			m.color = col;
		}
	}
}
