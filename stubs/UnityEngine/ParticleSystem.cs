// Stand-in for Unity's UnityEngine.ParticleSystem: nothing is simulated; Emit adds particles that live startLifetime
// seconds of game time, time counts the game time since the system was made, the emission fields are kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public float emissionRate = 10f;
		public bool enableEmission = true;
		public Color startColor = Color.white;
		public float startLifetime = 5f;
		readonly List<float> deaths = new List<float>();
		readonly float madeAt = Time.time;

		public float time => Time.time - madeAt;

		public int particleCount
		{
			get { deaths.RemoveAll(d => d <= Time.time); return deaths.Count; }
		}

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
				deaths.Add(Time.time + startLifetime);
		}
	}
}
