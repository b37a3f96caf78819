/*
 * Opens the leaderboard window, with a button sound, when its activity item is clicked.
 */
using UnityEngine;
using Jalsarix;

public class LeaderboardItemView : BaseActivityItemView
{
    protected override void OnItemClick(GameObject obj)
    {
        Singleton<SoundManager>.Instance.playButtonClip();
        GameUIUtils.OnShowWindow(WindowID.WindowID_LeaderboardView, null);
    }
}
