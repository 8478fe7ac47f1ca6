// Stand-in for Unity's UnityEngine.Material: keeps color, mainTexture and the shader values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			floats = new Dictionary<string, float>(source.floats);
		}

		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
		/// <summary>
		/// Only _Color is kept here; Unity keeps colours under any property name.
		/// </summary>
		public void SetColor(string name, Color value) { if (name == "_Color") color = value; }
	}
}
