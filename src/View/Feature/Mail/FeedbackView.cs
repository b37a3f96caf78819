using DataBase.DataManager;
using Jalsarix;
using Jalsarix.Network;
using UnityEngine;

namespace View.Feature.Mail
{
	/// <summary>
	/// Lists the player's feedback messages and the replies, and sends a typed message. Opening it
	/// clears the reply red dot.
	/// </summary>
	public class FeedbackView : PinWindowBase
	{
		[SerializeField]
		private GameObject _FeedbackMsgItemPrefab;

		[SerializeField]
		private UIGrid _Grid;

		[SerializeField]
		private UIInput _Input;

		[SerializeField]
		private GameObject _SendBtn;

		[SerializeField]
		private GameObject _CloseBtn;

		protected override void InitWindow(BaseWindowContextData baseWindowContextData)
		{
			MonoSingleton<FeedbackMailManager>.Instance.ClearRedPoint();
			foreach (FeedbackRecord record in MonoSingleton<FeedbackMailManager>.Instance.FeedbackRecords)
			{
				AddItem(record);
			}
			UIEventListener.Get(_SendBtn).onClick = OnClickSend;
			UIEventListener.Get(_CloseBtn).onClick = OnClickClose;
		}

		protected override void OnDestroyWindow()
		{
		}

		private void AddItem(FeedbackRecord record)
		{
			// Items are named by their place in the list.
			GameObject item = NGUITools.AddChild(_Grid.gameObject, _FeedbackMsgItemPrefab);
			item.name = (_Grid.transform.childCount - 1).ToString();
			item.GetComponent<FeedbackMsgItem>().FeedbackRecord = record;
			_Grid.Reposition();
		}

		private void OnClickSend(GameObject go)
		{
			Singleton<SoundManager>.Instance.playButtonClip();
			AddItem(MonoSingleton<FeedbackMailManager>.Instance.FeedbackMessage(_Input.value));
			_Input.value = "";
		}

		private void OnClickClose(GameObject go)
		{
			GameUIUtils.OnCloseWindow(WindowID);
		}
	}
}
