// Stand-in for Unity's UnityEngine.RectTransform: a UI transform (anchors and pivot at the centre: anchored position = local position).
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		internal RectTransform() { }

		public Vector2 anchoredPosition
		{
			get => localPosition;
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}

		public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
	}
}
