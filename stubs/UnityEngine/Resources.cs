// Stand-in for Unity's UnityEngine.Resources: text files under <output>/Resources, prefabs the host registered, blank art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		// A registered prefab (or its component of that type); a TextAsset from <path>.xml/.txt/.json/.bytes;
		// a blank Sprite, Material or Texture where the art is missing (the same one each time); else null.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance;
			if (prefabs.TryGetValue(path, out Object prefab))
			{
				if (type.IsInstanceOfType(prefab)) return prefab;
				GameObject g = prefab as GameObject ?? (prefab as Component)?.gameObject;
				return g == null ? null : type == typeof(GameObject) ? g : g.GetComponent(type);
			}
			if (type.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in new[] { ".xml", ".txt", ".json", ".bytes" })
				{
					string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
					if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
				}
			if (type == typeof(Sprite) || type == typeof(Material) || typeof(Texture).IsAssignableFrom(type))
			{
				string key = type.Name + ":" + path;
				if (!placeholders.TryGetValue(key, out Object blank))
				{
					placeholders[key] = blank = (Object)Activator.CreateInstance(type, true);
					blank.name = Path.GetFileName(path);
				}
				return blank;
			}
			return null;
		}
	}
}
