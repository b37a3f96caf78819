// Stand-in for UnityEngine.Animation, AnimationState, AnimationClip, Animator and AnimatorStateInfo: they
// record what they are told to play and every clip or state finishes at once; nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		public string name { get; set; }

		public float speed { get; set; } = 1f;
	}

	public class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

		/// <summary>Stand-in record: the names played, oldest first.</summary>
		public readonly List<string> Played = new List<string>();

		public AnimationClip clip { get; set; }

		/// <summary>Every clip ends as soon as it is played.</summary>
		public bool isPlaying => false;

		public AnimationState this[string name]
		{
			get
			{
				if (!m_states.TryGetValue(name, out AnimationState state))
					m_states[name] = state = new AnimationState { name = name };
				return state;
			}
		}

		public bool Play(string animation)
		{
			Played.Add(animation);
			return true;
		}
	}

	public struct AnimatorStateInfo
	{
		/// <summary>Whole plays of the current state; 1 as every state finishes at once.</summary>
		public float normalizedTime { get; internal set; }
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();

		/// <summary>Stand-in record: the states played and triggers set, oldest first.</summary>
		public readonly List<string> Played = new List<string>();

		public readonly List<string> Triggers = new List<string>();

		public float speed { get; set; } = 1f;

		public void Play(string stateName) => Played.Add(stateName);

		public void SetBool(string name, bool value) => m_bools[name] = value;

		public bool GetBool(string name) => m_bools.TryGetValue(name, out bool value) && value;

		public void SetTrigger(string name) => Triggers.Add(name);

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { normalizedTime = 1f };
	}
}
