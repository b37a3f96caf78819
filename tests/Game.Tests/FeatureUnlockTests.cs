/*
 * Checks when the main view's features appear as businesses are unlocked, and that a reset or a
 * restart keeps them. Activity entries live under one grid. The angels entry lives in the bottom
 * menu, which is opened and closed to look for it. Gild unlocking is driven by calling the
 * exchange view's private message handler by reflection after changing the money.
 */
using Jalsarix;
using Logic.BigNumber;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FeatureUnlockTests
	{
		private const string Column = TestGame.Main + "Activity/_Grid/";
		private const string AngelParent = TestGame.Main + "MainTopView/Angel_Parent";

		private static void Give(double amount) => Singleton<InstanceManager>.Instance.MoneyManager.AddUserMoney(new BigNumber().SetNumber(amount));

		/// <summary>
		/// Menu entries are children named by the integer value of their BottomMenuType.
		/// </summary>
		private static bool InMenu(BottomMenuType type) => GameHost.Find(TestGame.PopUps + "BottomMenuView/Grid/" + (int)type) != null;

		private static bool AngelsInMenu(TestGame game)
		{
			// Opens the menu and closes it again, so each call also takes two seconds of game
			// time.
			game.Click(TestGame.Main + "MainBottomView/_MenuBtn", 1f);
			bool shown = InMenu(BottomMenuType.Angels);
			game.Click(TestGame.PopUps + "BottomMenuView/CloseButton", 1f);
			return shown;
		}

		[Fact]
		public void EachFeatureAppearsAtItsBusinessCountAndStaysAfterARestart()
		{
			TestGame game = TestGame.StartToMainView();
			Give(1e12);
			game.Wait(0.5f);
			// Indexed by row minus 2: business 6 brings the cash express, 7 the free bonus, 8 the
			// slot and 9 the speed-up. The other unlocks bring no entry.
			string[] appears = { null, null, null, null, "04_CashExpress", "02_FreeBonus", "00_Slot", "03_SpeedUp", null };
			for (int row = 2; row <= 10; row++)
			{
				string entry = appears[row - 2];
				if (entry != null)
					Assert.False(TestGame.Shows(Column + entry), entry + " before business " + row);
				Assert.False(TestGame.Shows(AngelParent));
				// The career is locked before business 2 is unlocked and unlocked from business 3
				// on, so the unlock of business 2 is what opens it.
				Assert.Equal(row > 2, CommonDataManager.Instance.CareerUnlocked);
				if (row == 10)
					Assert.False(AngelsInMenu(game));
				game.Click(TestGame.Rows + row + "/_LockBtn", 0.5f);
				if (entry != null)
					game.StepUntil(() => TestGame.Shows(Column + entry), 11f);
			}
			// The angels come only after business 10, the last unlock of the loop.
			game.StepUntil(() => TestGame.Shows(AngelParent), 1f);
			Assert.True(AngelsInMenu(game));

			game = game.Restart();
			game.StepUntil(() => GameHost.Find(TestGame.Main + "MainTopView") != null);
			game.Wait(1f);
			// The task entry is not checked during the loop, but it must show after the restart.
			foreach (string entry in new[] { "00_Slot", "01_Task", "02_FreeBonus", "03_SpeedUp", "04_CashExpress" })
				Assert.True(TestGame.Shows(Column + entry), entry + " after the restart");
			Assert.True(AngelsInMenu(game));
		}

		[Fact]
		public void AClaimThatResetsTheBusinessesKeepsTheUnlockedFeatures()
		{
			TestGame game = TestGame.StartToMainView();
			Give(1e12);
			game.Wait(0.5f);
			for (int row = 2; row <= 10; row++)
				game.Click(TestGame.Rows + row + "/_LockBtn", 0.2f);
			// Claiming 100 angels resets the businesses, so business 2 is locked again. The menu
			// entry and the career and event flags must stay.
			Singleton<InstanceManager>.Instance.AngelManager.AddClaimedAngelNumber(new BigNumber().SetNumber(100), false, false);
			game.Wait(0.5f);
			Assert.True(Singleton<InstanceManager>.Instance.ProductManager.GetRuntimeProductDataByID("2").SaveData.locked);
			Assert.True(AngelsInMenu(game));
			Assert.True(CommonDataManager.Instance.CareerUnlocked);
			Assert.True(CommonDataManager.Instance.EventUnlocked);
		}

		[Fact]
		public void GildUnlocksOnceTheMainMapHasEarnedItsThresholdAndStaysUnlocked()
		{
			TestGame game = TestGame.StartToMainView();
			// The exchange window has no prefab yet (gild issue): its script alone, hearing the money messages.
			GildExchangeView view = Prefabs.Spawn("GildExchangeView", typeof(GildExchangeView)).GetComponent<GildExchangeView>();
			System.Reflection.MethodInfo handle = typeof(GildExchangeView).GetMethod("HandleNoti", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			// 9.9e12 earned falls short of the threshold. A further 1e11 makes 1e13, and spending
			// all of it back shows that the unlock follows the amount earned, not the balance.
			Give(9.9e12);
			handle.Invoke(view, new object[] { new Notification(0u, null) });
			Assert.False(CommonDataManager.Instance.GildUnlocked);
			Give(1e11);
			Singleton<InstanceManager>.Instance.MoneyManager.MinusUserMoney(new BigNumber().SetNumber(1e13));
			handle.Invoke(view, new object[] { new Notification(0u, null) });
			Assert.True(CommonDataManager.Instance.GildUnlocked);

			game = game.Restart();
			game.StepUntil(() => GameHost.Find(TestGame.Main + "MainTopView") != null);
			Assert.True(CommonDataManager.Instance.GildUnlocked);
		}
	}
}
