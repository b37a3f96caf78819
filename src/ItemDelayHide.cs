/*
 * Hides its own GameObject the set number of seconds after each time it is enabled.
 */
using UnityEngine;

public class ItemDelayHide : MonoBehaviour
{
	[SerializeField]
	private float time;

	private void OnEnable()
	{
		Invoke("Hide", time);
	}

	private void Hide()
	{
		base.gameObject.SetActive(value: false);
	}
}
