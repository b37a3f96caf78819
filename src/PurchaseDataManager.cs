using System;
using UnityEngine.Purchasing;

/// <summary>
/// The game's PurchaseManager: the store's success (20) for a diamond pack of the iap config adds
/// the pack's diamonds and has the server check the purchase.
/// </summary>
public class PurchaseDataManager : PurchaseManager
{
	protected override void HandleIAPSuccess(Product product)
	{
		DiamondPurchaseItem[] packs = Singleton<RemoteDataManager>.Instance.DiamondPurchaseItems;
		DiamondPurchaseItem pack = packs == null ? null : Array.Find(packs, item => item.product_id == product.definition.id);
		if (pack != null)
		{
			MonoSingleton<CurrencyManager>.Instance.AddUserDiamond("iap", pack.diamond);
			OnDiamondPurchaseSuccess(product, pack.diamond);
		}
	}
}
