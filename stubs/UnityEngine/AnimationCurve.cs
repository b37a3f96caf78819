// Stand-in for UnityEngine.AnimationCurve and Keyframe: keys with tangents, evaluated by Hermite
// interpolation as Unity does, clamped outside the first and last key.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}

		public float time { get; set; }

		public float value { get; set; }

		public float inTangent { get; set; }

		public float outTangent { get; set; }
	}

	[Serializable]
	public class AnimationCurve
	{
		private Keyframe[] m_keys = new Keyframe[0];

		public AnimationCurve() { }

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		/// <summary>The keys in time order (a copy, as in Unity).</summary>
		public Keyframe[] keys
		{
			get { return (Keyframe[])m_keys.Clone(); }
			set
			{
				m_keys = (Keyframe[])(value ?? new Keyframe[0]).Clone();
				Array.Sort(m_keys, (a, b) => a.time.CompareTo(b.time));
			}
		}

		public int length => m_keys.Length;

		public float Evaluate(float time)
		{
			if (m_keys.Length == 0)
				return 0f;
			if (time <= m_keys[0].time)
				return m_keys[0].value;
			if (time >= m_keys[m_keys.Length - 1].time)
				return m_keys[m_keys.Length - 1].value;
			int i = 1;
			while (time > m_keys[i].time)
				i++;
			Keyframe a = m_keys[i - 1];
			Keyframe b = m_keys[i];
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent))
				return a.value;
			float dt = b.time - a.time;
			float s = (time - a.time) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			// Only plain Hermite interpolation is done here, with no tangent weights or wrap
			// modes, so curves that Unity evaluates with weighted tangents or looping give other
			// values.
			return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * a.outTangent * dt
				+ (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * b.inTangent * dt;
		}
	}
}
