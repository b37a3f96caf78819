/*
 * Holds a show count and last show time for each of two cases, NotEnough and NoAction.
 */
using System;
using UnityEngine;
using LitJson;
using Jalsarix;

[Serializable]
public class ShowDailyBuySaveModel
{
    public int NotEnoughShowTimes;
    public DateTime NotEnoughLastShowTime;

    public int NoActionShowTimes;
    public DateTime NoActionLastShowTime;

    public ShowDailyBuySaveModel()
    {
    }
}
