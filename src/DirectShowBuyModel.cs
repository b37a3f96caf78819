/*
 * Counts direct shows per UTC day of year and allows another only while under the configured daily
 * limit and after enough whole days since first install.
 */
using System;
using UnityEngine;
using Jalsarix;

public class DirectShowBuyModel
{
    public long timeOfDay;
    public int times;

    public DirectShowBuyModel()
    {
    }

    public void UpdateTimeOfDay()
    {
        this.timeOfDay = DateTime.UtcNow.DayOfYear;
        times++;
    }

    public bool ShouldDirectShowBuy()
    {
        bool isEnabled = false;
		if(timeOfDay != DateTime.UtcNow.DayOfYear)
		{
			times = 0;
		}
        
        // 判断当前时间是否大于启动时间
        long deltaTime = TimeUtils.GetCurrentUTSeconds() - Jalsarix.Singleton<Jalsarix.CommonDataManager>.Instance.FirstInstallTime;
        // Seconds divide down to whole days, so 1.5 days (129600 s) counts as 1, and the day
        // comparison is strict.
        if (times < Singleton<SwitchersManager>.Instance.DirectShowBuyTimes && deltaTime / 24 / 60 / 60 > Singleton<SwitchersManager>.Instance.StartDirectShowBuyDay)
        {
            isEnabled = true;
        }
        return isEnabled;
    }
}
