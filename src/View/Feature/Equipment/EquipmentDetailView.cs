using Jalsarix;
using UnityEngine;

namespace View.Feature.Equipment
{
	/// <summary>
	/// One suit in detail: name, description, icon, rarity stars and copies collected. Opened from
	/// a worn slot it offers to swap the suit, and the career window then lists the suits of that
	/// slot; opened from the inventory it offers to wear the suit.
	/// </summary>
	public class EquipmentDetailView : PinWindowBase
	{
		/// <summary>
		/// Tags this window's requests to the career window (UPDATE_INVENTORY_PANEL_POPUP_LIST).
		/// </summary>
		public static string TAG = "EquipmentDetailView";

		[SerializeField]
		private UILabel _NameLabel;

		[SerializeField]
		private UILabel _DescLabel;

		[SerializeField]
		private UISprite _Icon;

		[SerializeField]
		private GameObject[] _Stars;

		[SerializeField]
		private UILabel _ProgressNum;

		[SerializeField]
		private GameObject _EquipBtn;

		[SerializeField]
		private GameObject _SwapBtn;

		[SerializeField]
		private GameObject _CloseBtn;

		private SuitModel suitModel;

		public static void ShowEquipmentDetailView(SuitModel suitModel, bool fromEquipedPosition)
		{
			ShowWindowData showWindowData = new ShowWindowData();
			showWindowData.contextData = new WindowContextData_EquipDetail { SuitModel = suitModel, FromEquipedPosition = fromEquipedPosition };
			GameUIUtils.OnShowWindow(WindowID.WindowID_EquipmentDetailView, showWindowData);
		}

		protected override void InitWindow(BaseWindowContextData baseWindowContextData)
		{
			WindowContextData_EquipDetail contextData = (WindowContextData_EquipDetail)baseWindowContextData;
			suitModel = contextData.SuitModel;
			SuitViewModel viewModel = Singleton<InstanceManager>.Instance.SuitManager.GetSuitViewModel(suitModel);
			_NameLabel.text = viewModel.label_name;
			_DescLabel.text = viewModel.label_description_detail;
			_Icon.spriteName = viewModel.sprite_icon;
			for (int i = 0; i < _Stars.Length; i++)
			{
				_Stars[i].SetActive(viewModel.rarity > i);
			}
			_ProgressNum.text = string.Format("{0}/{1}", suitModel.saveModel.number, viewModel.maxNumber);
			_SwapBtn.SetActive(contextData.FromEquipedPosition);
			_EquipBtn.SetActive(!contextData.FromEquipedPosition && !suitModel.IsEquiped());
			UIEventListener.Get(_SwapBtn).onClick = OnClickSwap;
			UIEventListener.Get(_EquipBtn).onClick = OnClickEquip;
			UIEventListener.Get(_CloseBtn).onClick = OnClickClose;
		}

		protected override void OnDestroyWindow()
		{
		}

		private void OnClickEquip(GameObject go)
		{
			Singleton<SoundManager>.Instance.playButtonClip();
			SuitManager suitManager = Singleton<InstanceManager>.Instance.SuitManager;
			int position = suitManager.SuitEquipPosition(suitModel);
			suitManager.EquipModel(position, suitModel);
			NotificationManager.Instance.SendNotification(NotificationName.EQUIP_STATU_CHANGE, suitModel, position);
			GameUIUtils.OnCloseWindow(WindowID);
		}

		/// <summary>
		/// The career window switches its inventory to the suits of this slot once this window
		/// has closed.
		/// </summary>
		private void OnClickSwap(GameObject go)
		{
			Singleton<SoundManager>.Instance.playButtonClip();
			int position = Singleton<InstanceManager>.Instance.SuitManager.SuitEquipPosition(suitModel);
			NotificationManager.Instance.SendNotification(NotificationName.UPDATE_INVENTORY_PANEL_POPUP_LIST, position, TAG);
			GameUIUtils.OnCloseWindow(WindowID);
		}

		private void OnClickClose(GameObject go)
		{
			Singleton<SoundManager>.Instance.playButtonClip();
			GameUIUtils.OnCloseWindow(WindowID);
		}
	}
}
