using System;

/// <summary>
/// The rewarded-video record of the current map, dated to the day it counts for.
/// </summary>
public class AdsRewardReceipt
{
	public DateTime date = DateTime.Now.Date;
}
