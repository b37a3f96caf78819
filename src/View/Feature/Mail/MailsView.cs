using DataBase.DataManager;
using Jalsarix;
using Jalsarix.Network;
using UnityEngine;

namespace View.Feature.Mail
{
	/// <summary>
	/// Shows one compensation mail with its reward; claiming takes the mail from RewardMailManager
	/// and grants the reward.
	/// </summary>
	public class MailsView : PinWindowBase
	{
		[SerializeField]
		private UILabel _MessageLabel;

		[SerializeField]
		private UILabel _RewardLabel;

		[SerializeField]
		private GameObject _ClaimBtn;

		[SerializeField]
		private GameObject _CloseBtn;

		private BonusFeedItem _BonusFeedItem;

		protected override void InitWindow(BaseWindowContextData baseWindowContextData)
		{
			_BonusFeedItem = ((WindowContextData_MailsBonus)baseWindowContextData).BonusFeedItem;
			_MessageLabel.text = _BonusFeedItem.message;
			_RewardLabel.text = "x" + _BonusFeedItem.reward_detail;
			UIEventListener.Get(_ClaimBtn).onClick = OnClickClaim;
			UIEventListener.Get(_CloseBtn).onClick = OnClickClose;
		}

		protected override void OnDestroyWindow()
		{
		}

		private void OnClickClaim(GameObject go)
		{
			Singleton<SoundManager>.Instance.playButtonClip();
			// Only a mail still held is granted, so a second claim of it grants nothing.
			if (RewardMailManager.Instance.BonusFeedItems.Contains(_BonusFeedItem))
			{
				RewardMailManager.Instance.Claim(_BonusFeedItem);
				if (_BonusFeedItem.reward_type == "diamond")
				{
					int diamond = int.Parse(_BonusFeedItem.reward_detail);
					MonoSingleton<CurrencyManager>.Instance.AddUserDiamond(LogEvents.compensation_email, diamond);
					// The top bar's counter takes the gain when the diamonds' fly-in reaches it.
					Singleton<ManyMoneyManager>.Instance.ShowDiamond(diamond, LogEvents.compensation_email);
				}
			}
			GameUIUtils.OnCloseWindow(WindowID);
		}

		private void OnClickClose(GameObject go)
		{
			GameUIUtils.OnCloseWindow(WindowID);
		}
	}
}
