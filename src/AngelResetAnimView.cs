/*
 * Previews the angel bonus multiplier before and after a claim, plays a delayed success sound, and
 * applies the claim when the window is destroyed. InitWindow reads the amount, the diamond flag
 * and the video flag from the three-entry array built by AdClaimDialog, then InitView computes
 * both labels. OnDestroyWindow increments the claim counters, passes the claim to AngelManager and
 * records whether the first claim was free.
 */
using System.Collections;
using DG.Tweening;
using Jalsarix;
using UnityEngine;

public class AngelResetAnimView : PinWindowBase
{
    private BigNumber _AngelClaimNumber;
    private bool withDiamond;
    private bool wathchVideo;
    
    [SerializeField] private UILabel currentBonus;
    [SerializeField] private UILabel afterBonus;
    private Coroutine _SoundCoroutine = null;
    [SerializeField] private float audioDelay = 0.3f;

    protected override void InitWindow(BaseWindowContextData baseWindowContextData)
    {
        if (baseWindowContextData is WindowContextData_Params)
        {
            var dataParams = (baseWindowContextData as WindowContextData_Params).param as object[];
            if (dataParams.Length >= 3)
            {
                _AngelClaimNumber = dataParams[0] as BigNumber;
                withDiamond = (bool) dataParams[1];
                wathchVideo = (bool) dataParams[2];
            }
        }
        InitView();
        
        // The claim sound plays audioDelay seconds after the window opens.
        _SoundCoroutine = StartCoroutine(PlayAudio());
    }

    IEnumerator PlayAudio()
    {
        yield return new WaitForSeconds(audioDelay);
        SoundManager.Instance.playClaimSuccess();
    }
    
    private void InitView()
    {
        // The current multiplier is claimed angels times angel_markup plus one; for example, 100
        // angels at a markup of 0.02 gives x3.
        var currentAngel = (Singleton<InstanceManager>.Instance.AngelManager.TotalClaimedAngel * Singleton<InstanceManager>.Instance.BonusManager.angel_markup).Add(1);
        if(currentAngel.ExactEquals(new BigNumber()))
            currentAngel.number = 1;
        currentBonus.text = "x" + currentAngel.Get3DecimalsNum();
        // Add and Times change the value they are called on, so the preview works on a clone and
        // leaves _AngelClaimNumber intact for AddClaimedAngelNumber.
        var afterAngel = (BigNumber)_AngelClaimNumber.Clone();
        // The first claim outside map levels previews 500 extra angels.
        if (Jalsarix.Singleton<LevelDataManager>.Instance.ClaimTimes == 0 && !MonoSingleton<LevelManager>.Instance.IsMapLevel)
        {
            afterAngel.Add(500);
        }
        // A boost previews 1.2 times the claim, so 1000 becomes 1200 before the claimed total is
        // added, the markup applied and 1 added.
        if(wathchVideo)
            afterAngel.Times(1.2f);
        afterAngel.Add(Singleton<InstanceManager>.Instance.AngelManager.TotalClaimedAngel).Times(Singleton<InstanceManager>.Instance.BonusManager.angel_markup).Add(1);
        afterBonus.text = "x" + afterAngel.Get3DecimalsNum();
    }
    
    protected override void OnDestroyWindow()
    {
        // The counters are incremented first, so the ClaimTime == 1 test below identifies the
        // first claim.
        Jalsarix.Singleton<LevelDataManager>.Instance.ClaimTimes++;
        Jalsarix.Singleton<CommonDataManager>.Instance.ClaimTime++;
        Singleton<InstanceManager>.Instance.AngelManager.AddClaimedAngelNumber(_AngelClaimNumber,withDiamond,wathchVideo);
        Singleton<EventLogger>.Instance.LogEventTotal("show_claim", "action", "claim_success");
        // isFirstFreeClaim ends up true only when the very first claim was made without diamonds.
        if (Jalsarix.Singleton<CommonDataManager>.Instance.ClaimTime == 1)
        {
            Singleton<EventLogger>.Instance.LogEventTotal("first_claim", "action",withDiamond ? "gold_claim" : "free_claim");
            if (!withDiamond)
            {
                Jalsarix.Singleton<CommonDataManager>.Instance.isFirstFreeClaim = true;
            }
            else
            {
                Jalsarix.Singleton<CommonDataManager>.Instance.isFirstFreeClaim = false;
            }
        }
        else
        {
            Jalsarix.Singleton<CommonDataManager>.Instance.isFirstFreeClaim = false;
        }
    }

}
