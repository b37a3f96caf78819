/*
 * Shows one career list entry, either a suit or a badge, with an icon, a row of stars, a
 * background and a selection mark. Entries keep their selection in step with each other through
 * the BUY_SUIT_SUCCESS notification. A click sends the entry's type and content, and each entry
 * that receives it marks itself selected only when its content matches. InitCareerView loads the
 * icon, stores id, content and type, and then rewrites the GameObject name. The name starts as the
 * id, becomes id + 100 for empty or default content, or becomes "0" for a badge that matches the
 * active event.
 */
using System.Collections.Generic;
using UnityEngine;

public class CareerItemView : Jalsarix.PinItemViewBase {

	const string IDLE_BACKGROUND = "Career_SubBG_Idle";
	const string SELECT_BACKGROUND = "Career_SubBG_Select";
	const string PRIZE_UNKNOWN = "Prize_Unknown";

	#region Inspector

	[SerializeField]
	GameObject _ClickItem;

	[SerializeField]
	GameObject _StarPrefab;

	[SerializeField]
	UIGrid _StarContainer;

	[SerializeField]
	UISprite _ItemIcon;

	[SerializeField]
	UISprite _ItemBackground;

	[SerializeField]
	UISprite _ItemMark;

	#endregion

	bool isSelect;
	string content;
	int id;

	CareerType mCareerType;

	protected override void OnItemDestroy()
	{
	}

	protected override void OnItemStart()
	{
	}

	protected override System.Collections.Generic.List<uint> AddNotify()
	{
		// Registers for the same notification that OnClickSelect sends, so a click on any entry
		// reaches every registered entry.
		notifyList.Add(Jalsarix.NotificationName.BUY_SUIT_SUCCESS);
		return base.AddNotify();
	}

	protected override void HandleNoti(Jalsarix.Notification notification)
	{
		base.HandleNoti(notification);
		switch (notification.name)
		{
		case Jalsarix.NotificationName.BUY_SUIT_SUCCESS:
			// A first parameter that isn't a CareerType counts as Suit. Entries of another type
			// ignore the message, so suit and badge selections stay apart.
			CareerType careerType = notification.param[0] is CareerType ? (CareerType)notification.param[0] : CareerType.Suit;
			string selectedContent = notification.param[1] as string;
			if (selectedContent != null && careerType == mCareerType) {
				// The clicked entry stays selected because its content matches. Every other entry
				// of the same type is deselected.
				isSelect = selectedContent == content;
				UpdateSelectState();
			}
			break;
		default:
			break;
		}
	}

	public void InitCareerView(int id, CareerType careerType, string content, bool select)
	{		
		_ItemIcon.gameObject.SetActive(true);
		_StarContainer.gameObject.SetActive(true);

		if (careerType == CareerType.Suit) {
			LoadSuit(content);
		} else if (careerType == CareerType.Badge) {
			LoadBadge(content);
		}

		this.id = id;

		// Rename and DetectActiveEvent below may overwrite this name, so they must run after it.
		name = id.ToString();
		isSelect = select;
		this.content = content;
		mCareerType = careerType;
		UpdateSelectState();

		UIEventListener.Get(_ClickItem).onClick = OnClickSelect;

		//rename the scroll view item name
		Rename(id, content);
		// Reads mCareerType and id, so it must run after both are assigned above.
		DetectActiveEvent();
	}

	public void LoadDefaultBadge(int id, string content)
	{
		// Empty content shows the unknown prize. Otherwise the content string is used directly as
		// the icon sprite, with no stars and no mark.
		if (string.IsNullOrEmpty(content)) {
			LoadUnknownItem();
		} else {
			_ItemMark.gameObject.SetActive(false);
			_StarContainer.gameObject.SetActive(false);

			_ItemIcon.spriteName = content; 
			_ItemBackground.spriteName = IDLE_BACKGROUND; 

			this.id = id;
			name = id.ToString();

			// defaultContent true forces the +100 rename, for example id 4 becomes name "104".
			Rename(id, content, true);
			DetectActiveEvent();
		}
	}

	public void LoadUnknownItem()
	{
		_ItemMark.gameObject.SetActive(false);
		_ItemIcon.spriteName = PRIZE_UNKNOWN;
		_StarContainer.gameObject.SetActive(false);
		_ItemBackground.spriteName = IDLE_BACKGROUND;

		// Unknown entries always get id and name 200.
		id = 200;
		name = "200";
	}

	void DetectActiveEvent()
	{
		if (mCareerType == CareerType.Suit) {
			return;
		}

		var currentEvent = Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentActiveEventModel;
		// Applies only to badges, and only while an event is active and its id equals this entry's
		// id.
		if (currentEvent != null && Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentEventId == id) {
			name = "0";
		}
	}

	void UpdateSelectState()
	{
		if (isSelect) {
			_ItemBackground.spriteName = SELECT_BACKGROUND;
			_ItemMark.gameObject.SetActive(true);
		} else {
			_ItemBackground.spriteName = IDLE_BACKGROUND;
			_ItemMark.gameObject.SetActive(false);
		}
	}

	void OnClickSelect(GameObject go)
	{
		// Only an unselected entry sends the notification. The mark is drawn when the message
		// comes back through HandleNoti.
		if (!isSelect) {
			isSelect = true;
			Jalsarix.NotificationManager.Instance.SendNotification(Jalsarix.NotificationName.BUY_SUIT_SUCCESS, mCareerType, content );
		}
	}

	void LoadSuit(string content)
	{
		string iconName;
		// Empty content and the default suit constant both use the default dress sprite.
		if (string.IsNullOrEmpty(content) || content == GameConst.DEFAULT_SUIT) {
			iconName = "Default_Dress";
		} else {
			iconName = Jalsarix.Event.EventResourceHelper.GetSuitName(content);
		}
		_ItemIcon.spriteName = iconName;
		_StarContainer.gameObject.SetActive(false);
	}

	void LoadBadge(string content)
	{
		string iconName = string.Empty;
		int starNumber = 0;
		Jalsarix.Event.EventResourceHelper.GetBageName(content, ref iconName, ref starNumber);
		_ItemIcon.spriteName = iconName;

		// Adds one star child per star, for example starNumber 3 adds three stars to the grid.
		for (int i = 0; i < starNumber; i++) {
			NGUITools.AddChild(_StarContainer.gameObject, _StarPrefab);
		}
	}

	void Rename(int id, string content, bool defaultContent = false)
	{
		// Example: id 7 with empty content gets the name "107". Id 0 keeps whatever name it
		// already has.
		if (string.IsNullOrEmpty(content) || defaultContent) {
			if (id != 0) {
				id += 100;
				name = id.ToString();
			}
		}
	}
}
