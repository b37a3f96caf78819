using System;
using UnityEngine;

/// <summary>
/// The "not available" notice: PlayAnimation shows it for a moment, then OnEndAnima runs.
/// </summary>
public class UnavailableView : MonoBehaviour
{
	private const float SHOW_TIME = 1.5f;

	public Action OnEndAnima;

	public void PlayAnimation()
	{
		gameObject.SetActive(true);
		Invoke("EndAnima", SHOW_TIME);
	}

	private void EndAnima()
	{
		if (OnEndAnima != null)
		{
			OnEndAnima();
		}
	}
}
