// Stand-in for Unity's UnityEngine.Animator: keeps its parameters and the state last played, whose normalizedTime
// grows by one a second of game time; no state machine of its own. `parameters` are those the host gives it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public AnimatorControllerParameter[] parameters = new AnimatorControllerParameter[0];
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		readonly Dictionary<int, int> shortNames = new Dictionary<int, int>();
		int stateHash, shortHash;
		float playedAt = Time.time, startTime;

		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}

		public void SetBool(string name, bool value) { values[name] = value; }
		public bool GetBool(string name) => values.TryGetValue(name, out object v) && v is bool b && b;
		public void SetInteger(string name, int value) { values[name] = value; }
		public void SetTrigger(string name) { values[name] = true; }

		// A short name is taken as a state of the base layer.
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			int full = StringToHash(stateName.Contains(".") ? stateName : "Base Layer." + stateName);
			shortNames[full] = StringToHash(stateName.Substring(stateName.LastIndexOf('.') + 1));
			Play(full, layer, normalizedTime);
		}

		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			if (float.IsNegativeInfinity(normalizedTime) && stateNameHash == stateHash)
				return;
			stateHash = stateNameHash;
			shortHash = shortNames.TryGetValue(stateNameHash, out int s) ? s : stateNameHash;
			playedAt = Time.time;
			startTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo
		{
			fullPathHash = stateHash,
			shortNameHash = shortHash,
			normalizedTime = startTime + Time.time - playedAt
		};
	}
}
