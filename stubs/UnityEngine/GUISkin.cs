// Stand-in for Unity's UnityEngine.GUISkin: a set of GUI styles found by name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUIStyle FindStyle(string styleName)
		{
			if (!styles.TryGetValue(styleName, out GUIStyle s))
				styles[styleName] = s = new GUIStyle();
			return s;
		}
	}
}
