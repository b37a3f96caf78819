using System.Collections.Generic;
using Jalsarix;
using Jalsarix.Event;
using Jalsarix.Network;
using LitJson;
using UnityEngine;

public static class NewStoryUtil
{
    /// <summary>
    /// Events the player has entered whose leaderboard reward is not taken yet.
    /// </summary>
    private const string ENTER_IDS_KEY = "NewStoryEnterEventIds";
    /// <summary>
    /// Events entered since the UTC day stored under SEEN_DAY_KEY; the new story mark of a running
    /// event comes back each day until it is entered that day.
    /// </summary>
    private const string SEEN_IDS_KEY = "NewStorySeenEventIds";
    private const string SEEN_DAY_KEY = "NewStorySeenDay";
    /// <summary>
    /// The last reward claimed from the server (its output) and the event it was for.
    /// </summary>
    private const string REWARD_OUTPUT_KEY = "NewStoryRewardOutput";
    private const string REWARD_EVENT_KEY = "NewStoryRewardEventId";

    /// <summary>
    /// Opens the new story window on the main map when the running event has not been entered yet.
    /// </summary>
    public static void TryShowNewStoryView()
    {
        if (Jalsarix.MonoSingleton<EventManager>.Instance.HadNewEvent
            && !global::MonoSingleton<LevelManager>.Instance.IsMapLevel
            && !GameUIUtils.IsShowWindow(WindowID.WindowID_NewStoryView))
        {
            GameUIUtils.OnShowWindow(WindowID.WindowID_NewStoryView, null);
        }
    }

    /// <summary>
    /// The player goes into the event map: the event now waits for its reward (the first entry
    /// counts it as played) and its new story mark is off for today. An empty id (no event
    /// running) is ignored.
    /// </summary>
    public static void OnEnterEvent(string eventId)
    {
        if (string.IsNullOrEmpty(eventId))
        {
            return;
        }
        if (!GetEnterIds().Contains(eventId))
        {
            Singleton<CrossDataManager>.Instance.TotalEventPlayTimes++;
        }
        AddId(ENTER_IDS_KEY, eventId);
        AddId(SEEN_IDS_KEY, eventId);
        Jalsarix.MonoSingleton<EventManager>.Instance.HadNewEvent = false;
    }

    /// <summary>
    /// Whether the running event has been entered today.
    /// </summary>
    public static bool HasEnterEvent(string eventId)
    {
        return LoadIds(SEEN_IDS_KEY).Contains(eventId);
    }

    public static List<string> GetEnterIds()
    {
        return LoadIds(ENTER_IDS_KEY);
    }

    /// <summary>
    /// The server reports a running event: on a new UTC day the entered-today marks are cleared.
    /// </summary>
    public static void OnQueryEventSucc(string eventId)
    {
        string today = TimeUtils.CurrentUTCDay().ToString();
        if (PlayerPrefs.GetString(SEEN_DAY_KEY, "") != today)
        {
            PlayerPrefs.SetString(SEEN_DAY_KEY, today);
            SaveIds(SEEN_IDS_KEY, new List<string>());
        }
    }

    /// <summary>
    /// Keeps the reward the server gave and marks its event as rewarded.
    /// </summary>
    public static void SaveRewardModel(RewardUpdateOutput output)
    {
        string eventId = output.RewardOutputModel.UserRecord.EventID;
        PlayerPrefs.SetString(REWARD_OUTPUT_KEY, output.output);
        PlayerPrefs.SetString(REWARD_EVENT_KEY, eventId);
        List<string> ids = LoadIds(ENTER_IDS_KEY);
        ids.Remove(eventId);
        SaveIds(ENTER_IDS_KEY, ids);
    }

    /// <summary>
    /// The kept reward when its event is waiting for a reward again (entered once more after the
    /// claim), so it is shown again rather than claimed twice; null otherwise.
    /// </summary>
    public static RewardUpdateOutput GetCurrentRewardModel()
    {
        string eventId = PlayerPrefs.GetString(REWARD_EVENT_KEY, "");
        if (string.IsNullOrEmpty(eventId) || !LoadIds(ENTER_IDS_KEY).Contains(eventId))
        {
            return null;
        }
        RewardUpdateOutput output = new RewardUpdateOutput();
        output.output = PlayerPrefs.GetString(REWARD_OUTPUT_KEY, "");
        return output;
    }

    private static void AddId(string key, string eventId)
    {
        List<string> ids = LoadIds(key);
        if (!ids.Contains(eventId))
        {
            ids.Add(eventId);
            SaveIds(key, ids);
        }
    }

    private static List<string> LoadIds(string key)
    {
        string json = PlayerPrefs.GetString(key, "");
        return string.IsNullOrEmpty(json) ? new List<string>() : JsonMapper.ToObject<List<string>>(json);
    }

    private static void SaveIds(string key, List<string> ids)
    {
        PlayerPrefs.SetString(key, JsonMapper.ToJson(ids));
    }
}
