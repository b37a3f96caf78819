using System;
using UnityEngine;

namespace DigitalRuby.LightningBolt
{
	/// <summary>
	/// Animation mode for lightning bolt
	/// </summary>
	public enum LightningBoltAnimationMode
	{
		/// <summary>
		/// No animation, use only StartObject and EndObject positioning
		/// </summary>
		None,

		/// <summary>
		/// Random animation alternates between start and end every Speed seconds
		/// </summary>
		Random,

		/// <summary>
		/// Loop between start and end over Speed seconds
		/// </summary>
		Loop,

		/// <summary>
		/// Loop between start and end and back again over Speed seconds. Animation moves at a constant pace. For a more curved pace, just use a sin function.
		/// </summary>
		PingPong
	};
}
