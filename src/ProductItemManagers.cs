using UnityEngine;

/// <summary>
/// The manager icon on a product row: shown once the product has its manager and runs by itself.
/// </summary>
public class ProductItemManagers : MonoBehaviour
{
	[SerializeField]
	private GameObject _AutoManagerIcon;

	private string productId;

	public void InitProductItemManagers(string id)
	{
		productId = id;
	}

	public void RefreshOwnedManagersIcon()
	{
		RuntimeProductData data = Singleton<InstanceManager>.Instance.ProductManager.GetRuntimeProductDataByID(productId);
		_AutoManagerIcon.SetActive(data.SaveData.isAuto);
	}
}
