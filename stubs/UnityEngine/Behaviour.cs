// Stand-in for Unity's UnityEngine.Behaviour: a component that can be enabled (scripts get OnEnable/OnDisable).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool enabledSelf = true;

		public bool enabled
		{
			get => enabledSelf;
			set
			{
				if (enabledSelf == value) return;
				enabledSelf = value;
				if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy && gameObject.inScene)
					b.Message(value ? "OnEnable" : "OnDisable");
			}
		}
	}
}
