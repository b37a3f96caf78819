/*
 * Stores per-day login reward progress plus the last claim time and day. Entries are replaced with
 * new objects on claim and on reset, keeping each entry's day number.
 */
using System.Collections.Generic;

public class LoginRewardProgressRate
{
	public List<LoginDayRewardProgressRate> DayProgressRates;

	public long lastTime;   // 上一次领取登录奖励的时间
	public int lastLoginDay; //领取登录奖励的天数

    public LoginRewardProgressRate()
    {
    }

    public void OnReceivedReward(int day, long time)
    {
        // Days outside 1 to 7, or beyond the list length, are ignored, so a short saved list drops
        // claims for later days without error.
        if (day < 1 || day > 7)
        {
            return;
        }

        if (day > DayProgressRates.Count)
        {
            return;
        }

        LoginDayRewardProgressRate loginProgressRate = new LoginDayRewardProgressRate();
        loginProgressRate.AlreadyReceived = true;
        loginProgressRate.time = time;
        loginProgressRate.day = DayProgressRates[day - 1].day;

		DayProgressRates[day - 1] = loginProgressRate;
    }

	public void ClearProgressRate()
	{
		if (DayProgressRates != null)
		{
			for (int i = 0; i < DayProgressRates.Count; i++)
			{
                LoginDayRewardProgressRate loginProgressRate = new LoginDayRewardProgressRate();
                loginProgressRate.AlreadyReceived = false;
                loginProgressRate.time = 0;
                loginProgressRate.day = DayProgressRates[i].day;

                DayProgressRates[i] = loginProgressRate;
			}
		}

		lastTime = 0;
		lastLoginDay = 0;
	}

	public bool IsAllReceived()
	{
		if (DayProgressRates != null && DayProgressRates.Count > 0)
		{
			for (int i = 0; i < DayProgressRates.Count; i++)
			{
				if (!DayProgressRates[i].AlreadyReceived)
				{
					return false;
				}
			}
		}
		// A null or empty list counts as all received, which makes both reset strategies in
		// LoginRewardManager clear it.
		return true;
	}
}
