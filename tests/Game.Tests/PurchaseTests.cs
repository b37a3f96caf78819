/*
 * Drives a diamond purchase from start to finish. A tap on a pack only shows the unavailable
 * notice, and diamonds arrive only when a store success is sent through the notification manager.
 * Paid builds that success: it sets up a store component for one consumable product id and buys it
 * while TestOnlyPurchasesSucceed is on. The finally turns the flag off again even if Purchase
 * throws, so later purchases in the run go through the normal path. The test then waits for the
 * server's user record to reflect the purchase.
 */
using System.Collections.Generic;
using Jalsarix;
using Player;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
	public class PurchaseTests
	{
		private static int Diamonds => MonoSingleton<CurrencyManager>.Instance.DiamondCount;

		/// <summary>The store's success for the product, as the billing stand-in lets only a test have it.</summary>
		internal static Product Paid(string productId)
		{
			// Stays null unless the callback given to Init runs during Purchase; Paid returns
			// whatever product that callback last received.
			Product paid = null;
			UnityPurchase store = new GameObject("TestStore").AddComponent<UnityPurchase>();
			store.Init(new List<UnityPurchase.IapUnit> { new UnityPurchase.IapUnit { ids = productId, type = ProductType.Consumable } }, (result, product) => paid = product, null);
			UnityPurchasing.TestOnlyPurchasesSucceed = true;
			try { store.Purchase(productId); }
			finally { UnityPurchasing.TestOnlyPurchasesSucceed = false; }
			return paid;
		}

		[Fact]
		public void ATapOnAPackShowsTheNoticeAndOnlyTheStoresSuccessGrantsItsDiamonds()
		{
			using (TestServer server = new TestServer())
			{
				TestGame game = TestGame.StartToMainView();
				game.StepUntil(() => Singleton<RemoteDataManager>.Instance.DiamondPurchaseItems != null, 30f, TestServer.Pause);
				// Index 1 is the second pack from the server config, the 550-diamond one, which is
				// why the balance is later expected to rise by exactly 550.
				DiamondPurchaseItem pack = Singleton<RemoteDataManager>.Instance.DiamondPurchaseItems[1];
				int before = Diamonds;

				MonoSingleton<PurchaseManager>.Instance.OnPurchaseClicked(pack.product_id);
				game.Wait(0.5f);
				Assert.True(Object.FindObjectOfType<UnavailableView>() != null, "the unavailable notice shows");
				Assert.Equal(before, Diamonds);
				// After 0.5 + 1.5 = 2 seconds of game time the notice must already have closed by
				// itself.
				game.Wait(1.5f);
				Assert.True(Object.FindObjectOfType<UnavailableView>() == null, "the notice goes");

				NotificationManager.Instance.SendNotification(20u, pack.product_id, Paid(pack.product_id));
				Assert.Equal(before + 550, Diamonds);
				string user = CommonDataManager.Instance.UserID;
				game.StepUntil(() => (string)server.State.GetUserRecord(user).Body["ut"] == "m", 30f, TestServer.Pause);
			}
		}
	}
}
