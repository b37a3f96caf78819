// Stand-in for the billing component the game adds as "UnityPurchase": it sets up Unity IAP (the stand-in in
// UnityPurchasing.cs) for the given products and reports each purchase's result to one callback.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

public class UnityPurchase : MonoBehaviour, IStoreListener
{
	public class IapUnit
	{
		public string ids;
		public ProductType type;
	}

	public enum eIapResult
	{
		ok,
		cancel,
		validPurchaseError
	}

	private IStoreController m_controller;
	private Action<eIapResult, Product> m_onResult;
	private Action<bool> m_onInit;

	/// <summary>The billing component stays for the whole run, across scene loads.</summary>
	private void Awake() => DontDestroyOnLoad(gameObject);

	public void Init(List<IapUnit> units, Action<eIapResult, Product> onResult, Action<bool> onInit)
	{
		m_onResult = onResult;
		m_onInit = onInit;
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (IapUnit unit in units)
			builder.AddProduct(unit.ids, unit.type);
		UnityPurchasing.Initialize(this, builder);
	}

	public void Purchase(string productId) => m_controller?.InitiatePurchase(productId);

	/// <summary>True when a subscription product has been paid for.</summary>
	public bool IsSubscriptionActive() =>
		m_controller != null && m_controller.products.all.Any(p => p.definition.type == ProductType.Subscription && p.hasReceipt);

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		m_controller = controller;
		m_onInit?.Invoke(true);
	}

	public void OnInitializeFailed(InitializationFailureReason error) => m_onInit?.Invoke(false);

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		m_onResult?.Invoke(eIapResult.ok, e.purchasedProduct);
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) =>
		m_onResult?.Invoke(reason == PurchaseFailureReason.UserCancelled ? eIapResult.cancel : eIapResult.validPurchaseError, product);
}
