// Stand-in for Unity's UnityEngine.Renderer: nothing is drawn; enabled, material and sorting values are kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		static readonly List<string> sortingLayers = new List<string> { "Default" };

		public bool enabled = true;
		public Material sharedMaterial;
		public int sortingLayerID;
		public int sortingOrder;
		[System.NonSerialized] bool ownMaterial;

		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

		// As in Unity, the first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!ownMaterial)
				{
					sharedMaterial = sharedMaterial ? new Material(sharedMaterial) : new Material();
					ownMaterial = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}

		public string sortingLayerName
		{
			get => sortingLayerID >= 0 && sortingLayerID < sortingLayers.Count ? sortingLayers[sortingLayerID] : "";
			set
			{
				if (!sortingLayers.Contains(value))
					sortingLayers.Add(value);
				sortingLayerID = sortingLayers.IndexOf(value);
			}
		}
	}
}
