using System;
namespace ChartboostSDK {

	/// <summary>
	/// Chartboost status bar enum. Used for configuring status bar behavior in the SDK.
	/// </summary>
	public enum CBStatusBarBehavior {
		/// <summary>
		/// <para>Chartboost will ignore the status bar and will keep it visible throughout the ad.</para>
		/// <para>The ad will still cover portrait mode, but will slide down to fit around the status bar in landscape mode.</para>
		/// <para>This option is only applicable to iOS.</para>
		/// </summary>
		Ignore = 0,
		/// <summary>
		/// <para>Chartboost will respect the visibility of system buttons (back, search, home, etc.) and ignore the status bar.</para>
		/// <para>This option is only applicable to Android.</para>
		/// </summary>
		RespectButtons = 1,
		/// <summary>
		/// <para>Chartboost will respect the visibility of the status bar and the visibility of system buttons (back, search, home, etc.)</para>
		/// <para>If the status bar is not visible, the ad will expand to cover the area it was occupying.</para>
		/// </summary>
		Respect = 2
	}

	/// <summary>
	/// Chartboost click error enum.
	/// </summary>
	/// <remarks>
	/// <para>This returned as an argument to both the <see cref="ChartboostSDK.ChartboostEvents.DidFailToRecordClick(CBLocation,CBImpressionError)"/>,
	/// <see cref="ChartboostSDK.ChartboostEvents.DidFailToLoadVideo(CBLocation,CBImpressionError)"/> and
	/// <see cref="ChartboostSDK.ChartboostEvents.DidFailToLoadMoreApps(CBLocation,CBImpressionError)"/> callbacks.</para>
	/// <para>Example usage:</para>
	/// <para>
	/// <code>
	/// using UnityEngine;
	/// using ChartboostSDK;
	/// 
	/// public class MissedClickExample : MonoBehaviour {
	/// 
	/// 	void OnEnable() {
	/// 		Chartboost.didFailToRecordClick += didFailToRecordClick;
	/// 	}
	/// 
	/// 	void OnDisable() {
	/// 		Chartboost.didFailToRecordClick -= didFailToRecordClick;
	/// 	}
	/// 	
	/// 	void didFailToRecordClick(CBLocation location, CBClickError error) {
	/// 		Debug.Log(string.Format("Failed to record click for {0}, error: {1}", location, error));
	/// 	}
	/// }
	/// </code>
	/// </para>
	/// </remarks>
	public enum CBClickError {
		/// <summary>
		/// An invalid click URI was recorded.
		/// </summary>
		UriInvalid = 0,
		/// <summary>
		/// The URI was not recognized or the device does not meet the requirements needed to analyze the URL.
		/// </summary>
		UriUnrecognized = 1,
		/// <summary>
		/// The user clicked through an age gate.
		/// </summary>
		AgeGateFailure = 2,
		/// <summary>
		/// An internal error occurred.
		/// </summary>
		Internal = 3,
	}

	/// <summary>
	/// Chartboost custom level type enum.
	/// </summary>
	/// <remarks>
	/// <para>Enum for specifying custom level types to a <see cref="ChartboostSDK.CBLevelParameters"/> object.</para>
	/// <para>
	/// <code>
	/// using UnityEngine;
	/// using ChartboostSDK;
	/// 
	/// public class ChartboostCustomData : MonoBehaviour {
	/// 
	///		void Awake () {
	///			CBLevelParameters levelParameters = new CBLevelParameters() {
	///				LevelType = CBLevelType.CHARACTER_LEVEL,
	///				Value = 1,
	///				CustomUserId = "user_id"
	///			};
	///			Chartboost.SetLevelParameters(levelParameters);
	///		}
	/// }
	/// </code>
	/// </para>
	/// </remarks>
	public enum CBLevelType {
		/// <summary>
		/// The highest level the user has cleared in the current play session.
		/// </summary>
		HIGHEST_LEVEL_REACHED = 1,
		/// <summary>
		/// The current or users current progression through the game. This can also be scaled to users age.
		/// </summary>
		CURRENT_AREA = 2,
		/// <summary>
		/// The users character level.
		/// </summary>
		CHARACTER_LEVEL = 3,
		/// <summary>
		/// If your app has any other sequential level-like scale that users progress through, their current depth or progress in that metric should be passed here.
		/// </summary>
		OTHER_SEQUENTIAL = 4,
		/// <summary>
		/// If your app has any other level-like scale that users occupy but which is not sequential, their value in that metric can be passed here.
		/// </summary>
		OTHER_NONSEQUENTIAL = 5,
	}

	/// <summary>
	/// Consent for behavioral data use. Unknown is -1, so zero means NoBehavioral, not unset. A
	/// field of this type that is never assigned reads as NoBehavioral, so set Unknown explicitly
	/// when the answer is not known.
	/// </summary>
	public enum CBPIDataUseConsent {
		Unknown = -1,
		NoBehavioral = 0,
		YesBehavioral = 1
	}
}
