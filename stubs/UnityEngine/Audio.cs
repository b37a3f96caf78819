// Stand-in for UnityEngine.AudioClip and AudioSource: clips are blank placeholders, a source records what it
// is told to play and nothing sounds.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		/// <summary>Stand-in record: every clip started on this source, oldest first.</summary>
		public readonly List<AudioClip> Played = new List<AudioClip>();

		public AudioClip clip { get; set; }

		public bool loop { get; set; }

		/// <summary>A looping clip plays until stopped; any other ends as soon as it starts.</summary>
		public bool isPlaying { get; private set; }

		public void Play()
		{
			Played.Add(clip);
			isPlaying = loop && clip != null;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			Played.Add(clip);
		}
	}
}
