// Stand-in for Unity's UnityEngine.AudioSource: nothing is heard; the clip, play state and one-shots are recorded.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public readonly List<AudioClip> oneShots = new List<AudioClip>();
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void UnPause() { isPlaying = true; }
		public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); }
	}
}
