using DalbeBex;
using Jalsarix;

/// <summary>
/// Plays a rewarded video for a feature. When the video is watched to its end, VideoLoaded (27)
/// goes out with the tag the feature passed, so only the feature that asked for that tag pays.
/// A video not yet loaded is loaded first and shown as soon as it is ready.
/// </summary>
public class AdRewardManager : Singleton<AdRewardManager>
{
	private const string PLACEMENT_ID = "rewarded_video";

	private string videoTag;

	private bool showWhenLoaded;

	public AdRewardManager()
	{
		DalbeBexAds.RewardedVideoAdDidLoad += OnVideoLoaded;
		DalbeBexAds.RewardedVideoAdDidClose += OnVideoClosed;
	}

	public void ShowVideo(string tag)
	{
		videoTag = tag;
		if (DalbeBexAds.IsRewardedVideoValid(PLACEMENT_ID))
		{
			DalbeBexAds.ShowRewardedVideoAd(PLACEMENT_ID);
		}
		else
		{
			showWhenLoaded = true;
			DalbeBexAds.LoadRewardedVideoAd(PLACEMENT_ID, new BUAdRequest());
		}
	}

	private void OnVideoLoaded(string placementId)
	{
		if (showWhenLoaded)
		{
			showWhenLoaded = false;
			DalbeBexAds.ShowRewardedVideoAd(placementId);
		}
	}

	private void OnVideoClosed(string placementId, bool rewardVerify)
	{
		if (rewardVerify)
		{
			NotificationManager.Instance.SendNotification(NotifyTypes.VideoLoaded, videoTag);
		}
	}
}
