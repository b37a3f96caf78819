using System.Collections.Generic;
using LitJson;

/// <summary>
/// The game's analytics: each logged event is recorded as "name param value", newest last.
/// </summary>
public class EventLogger : Singleton<EventLogger>
{
	public readonly List<string> LoggedEvents = new List<string>();

	/// <summary>A special event is also passed to the attribution logger.</summary>
	public void LogEventTotal(string eventName, string paramName, string paramValue, bool isSpecial = false)
	{
		string text = eventName + " " + paramName + " " + paramValue;
		LoggedEvents.Add(text);
		if (isSpecial)
		{
			Analystic.EventLogger.AfEventLogger.LogEvent(text);
		}
	}

	public void buyDiamond(string productId, double price, int diamondCount)
	{
		LoggedEvents.Add("buy_diamond " + productId + " " + price + " " + diamondCount);
	}

	public void TrackIapReward(string productId, JsonData reward)
	{
		LoggedEvents.Add("iap_reward " + productId + " " + reward.ToJson());
	}
}
