using System.Collections;
using Jalsarix;
using UnityEngine;

public class ManagerGuideItemView : PinItemViewBase
{
	[SerializeField]
	private GameObject _hireButton;

	[SerializeField]
	private TweenTransform _moveTween;

	private const int MANAGERID = 1;

	protected override void OnItemDestroy()
	{
	}

	protected override void OnItemStart()
	{
	}

	public void InitView()
	{
		UIEventListener.Get(_hireButton).onClick = OnClickItem;
	}

	private void OnClickItem(GameObject go)
	{
		Singleton<SoundManager>.Instance.playShopClip();
		NotificationManager.Instance.SendNotification(NotificationDefine.kSpecialGuidePlayCircleMask);
		if (null != _moveTween)
		{
			_moveTween.Play(true);
			// DelayDisable finishes the hire after a 0.6 second wait, which gives the move tween
			// time to play; the button takes no more taps until InitView hooks it again. Without a
			// tween assigned, only the sound and the first notification happen.
			UIEventListener.Get(_hireButton).onClick = null;
			StartCoroutine(DelayDisable());
		}
	}

	private IEnumerator DelayDisable()
	{
		yield return new WaitForSeconds(0.6f);
		base.gameObject.SetActive(false);
		NotificationManager.Instance.SendNotification(NotificationName.MANAGER_BUSINESS_DIRECTOR, 1.ToString());
		NotificationManager.Instance.SendNotification(NotificationDefine.kSpecialGuideEnableClick);
		Singleton<InstanceManager>.Instance.DirectorManager.AddManagerRecord(MANAGERID);
	}

	public void SetTweenTarget(Transform target)
	{
		if (_moveTween != null)
		{
			_moveTween.to = target;
		}
	}
}
