/*
 * Closes the PinWindowBase on the same object DelayDestroyTime seconds after Start, two by
 * default. It closes through GameUIUtils.OnCloseWindow with the close animation, which also
 * advances the queued-window chain. Nothing happens if the window component is gone by then.
 */
using System.Collections;
using UnityEngine;

[DisallowMultipleComponent, RequireComponent(typeof(Jalsarix.PinWindowBase))]
public class PinWidowDelayDestroy : MonoBehaviour
{
	private void Start()
	{
		this.window = base.GetComponent<Jalsarix.PinWindowBase>();
		base.StartCoroutine(this.DelayDestroy(this.DelayDestroyTime));
	}

	private void OnDestroy()
	{
	}

	private IEnumerator DelayDestroy(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		if (this.window != null)
		{
			Jalsarix.GameUIUtils.OnCloseWindow(this.window.WindowID, true);
		}
		yield break;
	}

	private Jalsarix.PinWindowBase window;

	public float DelayDestroyTime = 2f;
}
