/*
 * Activity button that scrolls the product list in the main view until its scroll bar reaches
 * value 1, then advances guide step 98. A click picks a direction, and Update moves the bar by
 * three units per second until it reaches 1 or the player moves it. ACTIVITY_SKIP_CLICKED notices
 * with a nonzero amount become a particle burst at this button.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Jalsarix;

public class SkipItemView : BaseActivityItemView
{
	private const float SillderValue = 1.0f;
	private const float mScrollSpeed = 3f;
	
	private UIScrollBar _MainViewBar;
	
	private List<Transform> _SkilPropItems;
	
	private bool isAutoScrolling = false;
	
	private float lastBarValue;
	
	private State curState = State.None;
	
	private enum State
	{
		None,
		Upper,
		Lower
	}
	public override void InitView(ActivityItem item) {
		base.InitView (item);
		
		var windowAllObjects = GameUIUtils.GetWindowAllObjects(WindowID.WindowID_MainView);
		// The bar is found by path under the main view's Products object, so that path must exist
		// when InitView runs.
		_MainViewBar = windowAllObjects ["Products"].transform.Find ("Scroll View/Table").GetComponent<UIScrollBar>();
	}
	
	protected override void OnItemClick(GameObject obj)
	{
		Singleton<SoundManager>.Instance.playButtonClip();
		Singleton<EventLogger>.Instance.LogEventTotal ("click_side_skip", "action", "click");
		// Below 1 the bar moves up; at 1 the Lower branch has nothing to move and stops on the
		// next frame, still sending the guide step.
		if(_MainViewBar.value < SillderValue)
		{
			curState = State.Upper;
		}
		else
		{
			curState = State.Lower;
		}
		
		lastBarValue = _MainViewBar.value;
		
		isAutoScrolling = true;
		

		Jalsarix.Singleton<CommonDataManager>.Instance.setActivityGuideStatus(98, false);
		OnFinishGuide();
	}
	
	void Update()
	{
		if(isAutoScrolling)
		{
			// A change of more than 0.01 since the last frame that this code did not make means
			// the player dragged the bar, so scrolling stops without sending the guide step.
			if (Math.Abs(_MainViewBar.value - lastBarValue) > 0.01f)
			{
				isAutoScrolling = false;
				return;
			}
			
			if(curState == State.Upper)
			{
				if(_MainViewBar.value < SillderValue)
				{
					// At 60 frames per second this adds about 0.05 per frame, so a bar at 0
					// reaches 1 in about a third of a second.
					_MainViewBar.value += Time.deltaTime * mScrollSpeed;

				}
				else
				{
					_MainViewBar.value = SillderValue;
					curState = State.None;
					isAutoScrolling = false;
					
					OnSkipClickMoveStopped();
				}
			}
			
			if(curState == State.Lower)
			{
				if(_MainViewBar.value > SillderValue)
				{
					_MainViewBar.value -= Time.deltaTime * mScrollSpeed;
				}
				else
				{
					_MainViewBar.value = SillderValue;
					curState = State.None;
					isAutoScrolling = false;

					OnSkipClickMoveStopped();
				}
			}
			
			lastBarValue = _MainViewBar.value;
		}
	}
	
	void OnSkipClickMoveStopped()
	{
        NotificationManager.Instance.SendNotification(NotificationName.SYS_GUIDE_NEXT, 98);
	}
	#region override methods
	protected override List<uint> AddNotify() {
		notifyList.Add (NotificationName.ACTIVITY_SKIP_CLICKED);
		return base.AddNotify ();
	}
	protected override void HandleNoti (Notification notification)
	{
		base.HandleNoti (notification);
		
		uint name = notification.name;
		if (name != NotificationName.ACTIVITY_SKIP_CLICKED)
			return;
		// param[0] must be a boxed int; zero shows nothing.
		int money = (int)notification.param [0];
		if (money != 0) {
			Singleton<ManyMoneyManager>.Instance.ShowSkipWithParticleNum (money,money,transform.position);
		}
	}
	#endregion
}
