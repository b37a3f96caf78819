using UnityEngine;

namespace DalbeBex
{
    /// <summary>
    /// 插屏广告实例
    /// </summary>
    public class BUInterstitialAd
    {

    }
}
