using System;
using Jalsarix;
using UnityEngine.Purchasing;

/// <summary>
/// The game's PurchaseManager: the store's success (20) for a diamond pack of the iap config adds
/// the pack's diamonds, for the daily special deal what the deal holds; each has the server check
/// the purchase.
/// </summary>
public class PurchaseDataManager : PurchaseManager
{
	protected override void HandleIAPSuccess(Product product)
	{
		DiamondPurchaseItem[] packs = Singleton<RemoteDataManager>.Instance.DiamondPurchaseItems;
		DiamondPurchaseItem pack = packs == null ? null : Array.Find(packs, item => item.product_id == product.definition.id);
		DailyOffer[] offers = Singleton<RemoteDataManager>.Instance.mDailyOffer;
		if (pack != null)
		{
			MonoSingleton<CurrencyManager>.Instance.AddUserDiamond("iap", pack.diamond);
			OnDiamondPurchaseSuccess(product, pack.diamond);
		}
		else if (offers != null && offers[0].product_id == product.definition.id)
		{
			OnDailyOfferPurchaseSuccess(product);
		}
	}

	/// <summary>
	/// The deal's diamonds, its days of earnings at once, its income boost, the golden angel if it
	/// holds one and none is owned yet; the deal is saved as bought.
	/// </summary>
	private void OnDailyOfferPurchaseSuccess(Product product)
	{
		DailyOfferManager dailyOfferManager = MonoSingleton<DailyOfferManager>.Instance;
		DailyBuyModel deal = dailyOfferManager.dailyBuy;
		int diamond = dailyOfferManager.GetCurRewardDiamond();
		MonoSingleton<CurrencyManager>.Instance.AddUserDiamond("daily_offer", diamond);
		InstanceManager instanceManager = Singleton<InstanceManager>.Instance;
		instanceManager.MoneyManager.AddUserMoney(CalculateMoneyUtil.GetEarnedNumberByDays(deal.instantCashDay));
		if (deal.incomeBoostRate > 0)
		{
			instanceManager.BonusManager.AddIAPBoost(deal.productID, deal.incomeBoostRate);
		}
		if (deal.twtBird != 0 && !Singleton<LevelDataManager>.Instance.HasGoldAngel)
		{
			Singleton<LevelDataManager>.Instance.HasGoldAngel = true;
			instanceManager.BonusManager.AddAngelMarkUp(Singleton<ShopManager>.Instance.GoldenAngelBonus);
		}
		deal.isBuy = true;
		deal.buyTime = TimeUtils.GetLocalUTCSeconds();
		dailyOfferManager.Save();
		OnDiamondPurchaseSuccess(product, diamond);
	}
}
