using UnityEngine;

/// <summary>
/// Marks a button of a window as its ad version or its ad-free version (adFreeTheme). With the
/// remote ad-free control on, the ad-free versions show instead of the ad ones; both take the
/// same click.
/// </summary>
public class AdFreeController : MonoBehaviour
{
	[SerializeField]
	private bool adFreeTheme;

	public static void ApplyUserTypeTheme(GameObject root, bool adFree, UIEventListener.VoidDelegate onClick)
	{
		foreach (AdFreeController controller in root.GetComponentsInChildren<AdFreeController>(true))
		{
			controller.gameObject.SetActive(controller.adFreeTheme == adFree);
			UIEventListener.Get(controller.gameObject).onClick = onClick;
		}
	}
}
