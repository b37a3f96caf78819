/*
 * Shows the offline time and earnings passed in the window's context data and offers two claims.
 * The plain claim pays the earnings once. The diamond claim first checks the balance, spends the
 * shortcut's diamond cost and, only when the spend succeeds, pays three times the earnings. Both
 * claims send notification 69 and close the window.
 */
using Jalsarix;
using UnityEngine;

/// <summary>
/// What the managed businesses earned while the game was closed: the time away and the money,
/// claimed as it is or, for the offline shortcut's diamonds, several times over.
/// </summary>
public class OfflineView : PinWindowBase
{
	// The diamond claim pays this many times the earnings.
	private const int DIAMOND_MULTIPLE = 3;

	[SerializeField] private UILabel _OfflineTimeLabel;
	[SerializeField] private UILabel _RevenueLabel;
	[SerializeField] private UILabel _DiamondRevenueLabel;
	[SerializeField] private UILabel _DiamondCostLabel;
	[SerializeField] private GameObject _ClaimBtn;
	[SerializeField] private GameObject _DiamondClaimBtn;

	private BigNumber offlineRevenue;
	private int diamondCost;

	protected override void InitWindow(BaseWindowContextData baseWindowContextData)
	{
		WindowContextData_Offline contextData = (WindowContextData_Offline)baseWindowContextData;
		offlineRevenue = contextData.offlineRevenue;
		diamondCost = MonoSingleton<CSVModelControllerCenter>.Instance.GetController<PayShortcutModelController>(CSVModelControllerEnum.PayShortcutModelController).GetPayShortcutNum(PayShortcutType.Offline);
		_OfflineTimeLabel.text = TimeUtils.GetTimeFormat(contextData.offlineTime);
		_RevenueLabel.text = offlineRevenue.Get3DecimalsNum();
		// The operator works on a clone, so offlineRevenue keeps its value; 1.5 million is shown
		// as 4.5 million.
		_DiamondRevenueLabel.text = (offlineRevenue * DIAMOND_MULTIPLE).Get3DecimalsNum();
		_DiamondCostLabel.text = diamondCost.ToString();
		UIEventListener.Get(_ClaimBtn).onClick = OnClickClaim;
		UIEventListener.Get(_DiamondClaimBtn).onClick = OnClickDiamondClaim;
	}

	protected override void OnDestroyWindow()
	{
	}

	private void OnClickClaim(GameObject go)
	{
		Singleton<SoundManager>.Instance.playButtonClip();
		Claim(1);
	}

	private void OnClickDiamondClaim(GameObject go)
	{
		Singleton<SoundManager>.Instance.playButtonClip();
		if (MonoSingleton<CurrencyManager>.Instance.HasEnoughDiamond(diamondCost))
		{
			// The money is paid only inside this callback and only on success; a failed spend pays
			// nothing and leaves the window open.
			MonoSingleton<CurrencyManager>.Instance.MinusUserDiamond("offline", diamondCost, (bool succ) => {
				if (succ)
				{
					Claim(DIAMOND_MULTIPLE);
				}
			});
		}
		else
		{
			// With too few diamonds the shop opens and this window stays open.
			ShopUtil.ShowShopView(1, true);
		}
	}

	private void Claim(int multiple)
	{
		// multiple is 1 for the plain claim and DIAMOND_MULTIPLE for the diamond claim.
		Singleton<InstanceManager>.Instance.MoneyManager.AddUserMoney(offlineRevenue * multiple);
		NotificationManager.Instance.SendNotification(69u);
		GameUIUtils.OnCloseWindow(_WindowID);
	}
}
