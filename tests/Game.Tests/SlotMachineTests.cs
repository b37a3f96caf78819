/*
 * Plays the slot window in the running game, some tests against a TestServer: StartWithBusinesses
 * unlocks businesses until the slot entry shows, OpenSlots opens the window, and SpinAndCheckPrize
 * taps a spin button and checks the grant. The prize is found by turning the wheel panel's final
 * angle into a sector and indexing the manager's slot list with it, and the diamond, charge and
 * gild counts are compared with those taken before the tap. The free spin's used flag lives in
 * SlotsState, which the tests read, set and carry across restarts.
 */
using System.Text.Json.Nodes;
using Jalsarix;
using Logic.BigNumber;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SlotMachineTests
	{
		private const string Slot = TestGame.PopUps + "SlotView/";
		private const string Free = Slot + "_FreeSlotView/";
		private const string Gold = Slot + "_GoldSlotView/";

		private static CurrencyManager Currency => MonoSingleton<CurrencyManager>.Instance;
		private static SlotsStateModel State => Singleton<InstanceManager>.Instance.UserDataManager.SlotsState;
		private static bool SlotShows => GameUIUtils.IsShowWindow(WindowID.WindowID_SlotView);

		/// <summary>Past the first guide, with the given businesses unlocked, until the activity column shows that entry.</summary>
		internal static TestGame StartWithBusinesses(int last, string entry, TestServer server = null)
		{
			TestGame game = TestGame.StartToMainView();
			// With a server, steps until the game has a user id, pausing for the server each
			// frame.
			if (server != null)
				game.StepUntil(() => !string.IsNullOrEmpty(CommonDataManager.Instance.UserID), 30f, TestServer.Pause);
			Singleton<GuideManager>.Instance.OnGuideEnd(102);
			// 1e12 money pays for every unlock clicked below.
			Singleton<InstanceManager>.Instance.MoneyManager.AddUserMoney(new BigNumber().SetNumber(1e12));
			game.Wait(0.5f);
			// Rows 2 to last are unlocked in order; with last = 8 that is seven clicks, 0.2 s
			// apart.
			for (int row = 2; row <= last; row++)
				game.Click(TestGame.Rows + row + "/_LockBtn", 0.2f);
			game.StepUntil(() => TestGame.Shows(TestGame.Main + "Activity/_Grid/" + entry), 11f);
			game.Wait(0.5f);
			return game;
		}

		private static void OpenSlots(TestGame game) => game.Click(TestGame.Main + "Activity/_Grid/00_Slot", 1f);

		/// <summary>The sector (1-6) the panel's angle stops on, 60 degrees each.</summary>
		private static int Sector(string panel) =>
			Mathf.RoundToInt(GameHost.Find(panel).transform.localEulerAngles.z / 60f) % 6 + 1;

		/// <summary>Taps the spin button, lets the wheel stop and the window close, and checks that the prize of
		/// the sector it stopped on was granted (diamonds, charges or gild).</summary>
		private static SlotsModel SpinAndCheckPrize(TestGame game, string button, int diamondCost = 0)
		{
			// Taken before the tap, so each check below compares against the change one prize
			// makes.
			int diamonds = Currency.DiamondCount;
			int charges = Singleton<CashExpressManager>.Instance.CashExpressFrequency;
			int gild = Singleton<InstanceManager>.Instance.GildManager.CurrentGildNumber;
			// The 3 s wait lets the wheel stop; the window must still show then.
			game.Click(button, 3f);
			Assert.True(SlotShows, "the window stays while the prize shows");
			// The stopped angle picks the prize: 180 degrees gives RoundToInt(3) % 6 + 1 = sector
			// 4, index 3; 359 rounds to 6, which wraps to sector 1.
			SlotsModel prize = Singleton<SlotsManager>.Instance.FreeSlotsList[Sector(Free + "_FreeTurntable/_FreeTurntablePanel") - 1];
			Assert.True(State.isFreeUsed);
			game.StepUntil(() => !SlotShows, 5f);
			// The counts are read only once ManyMoneyView is gone as well.
			game.StepUntil(() => !TestGame.Shows(TestGame.PopUps + "ManyMoneyView"), 5f);
			// Type 1 adds diamonds, type 2 charges and type 4 gild, after diamondCost comes off: a
			// 5-diamond spin that wins 10 diamonds leaves +5.
			Assert.Equal(diamonds - diamondCost + (prize.type == 1 ? prize.num : 0), Currency.DiamondCount);
			Assert.Equal(charges + (prize.type == 2 ? prize.num : 0), Singleton<CashExpressManager>.Instance.CashExpressFrequency);
			Assert.Equal(gild + (prize.type == 4 ? prize.num : 0), Singleton<InstanceManager>.Instance.GildManager.CurrentGildNumber);
			Assert.Equal(Currency.DiamondCount.ToString(), TestGame.Label(TestGame.Main + "MainTopView/Diamond_Num_Label"));
			return prize;
		}

		[Fact]
		public void TheFreeWheelSpinsOnceADayByVideoOrFiveDiamondsAndGrantsTheSectorItStopsOn()
		{
			using (TestServer server = new TestServer())
			{
				TestGame game = StartWithBusinesses(8, "00_Slot", server);
				string user = CommonDataManager.Instance.UserID;
				// The server's check-in count reaching 1 marks the start's check-in done before
				// the window opens.
				game.StepUntil(() => (int)server.State.GetUserRecord(user).Body["check_in_count"] == 1, 30f, TestServer.Pause);
				OpenSlots(game);
				Assert.Equal("X5", TestGame.Label(Free + "_FreeTurntable/_FreeTurntablePanel/free_slots_1_label"));
				Assert.Equal("Gild_Icon", GameHost.Find(Free + "_FreeTurntable/_FreeTurntablePanel/free_slots_3_icon").GetComponent<UISprite>().spriteName);
				// The remote config turns the ad-free control on: the ad-free button shows, taking the same tap.
				Assert.False(TestGame.Shows(Free + "_FreeSpinBtn"));
				SpinAndCheckPrize(game, Free + "_FreeSpinBtnAdFree");
				// Pays for the 5-diamond spin at the end of this test.
				Currency.AddUserDiamond("test", 5);

				// Used for the day: the window offers the gold wheel, also after a restart on the same day.
				OpenSlots(game);
				Assert.True(TestGame.Shows(Gold + "_GoldSpinBtn"));
				Assert.False(TestGame.Shows(Slot + "_FreeSlotView"));
				game = game.Restart();
				TestServer.WaitReal(game, 1);
				Assert.True(State.isFreeUsed);

				// The next day's check-in gives it back; then 5 diamonds pay for the spin.
				server.State.UserAction(user, new JsonObject { ["action"] = "update_personal_info", ["info"] = new JsonObject { ["check_in_day"] = "2000-01-01" } });
				game = game.Restart();
				game.StepUntil(() => Singleton<InstanceManager>.Instance.UserDataManager != null && !State.isFreeUsed, 30f, TestServer.Pause);
				game.StepUntil(() => TestGame.Shows(TestGame.Main + "Activity/_Grid/00_Slot"), 11f);
				OpenSlots(game);
				// This spin costs the 5 diamonds added earlier.
				SpinAndCheckPrize(game, Free + "_GoldFreeSpinBtn", 5);
			}
		}

		[Fact]
		public void TheWheelStopsOnlyOnWeightedSectorsAndFewerThanFiveDiamondsOfferTheShop()
		{
			TestGame game = StartWithBusinesses(8, "00_Slot");
			OpenSlots(game);
			int diamonds = Currency.DiamondCount;
			Assert.True(diamonds < 5);
			game.Click(Free + "_GoldFreeSpinBtn", 3f);
			Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_ShopView));
			// When the shop opens instead, neither the diamonds nor the free flag change.
			Assert.Equal(diamonds, Currency.DiamondCount);
			Assert.False(State.isFreeUsed);
			game.Click(TestGame.PopUps + "ShopView/_CloseBtn", 1f);

			// All the weight on the last sector: the draw reaches it past the weightless ones.
			foreach (SlotsModel sector in Singleton<SlotsManager>.Instance.FreeSlotsList)
				sector.weight = sector.id == 6 ? 1 : 0;
			Assert.Equal(6, SpinAndCheckPrize(game, Free + "_FreeSpinBtnAdFree").id);
		}

		[Fact]
		public void TheGoldSpinShowsTheUnavailableNoticeAndGrantsNothing()
		{
			using (TestServer server = new TestServer())
			{
				TestGame game = StartWithBusinesses(8, "00_Slot", server);
				// The gold wheel's products come from remote data, so the test waits for them
				// before opening.
				game.StepUntil(() => Singleton<RemoteDataManager>.Instance.mDialProducts != null, 30f, TestServer.Pause);
				SlotsStateModel state = State;
				// Marked used and written back through the setter, which makes the window offer
				// the gold wheel.
				state.isFreeUsed = true;
				Singleton<InstanceManager>.Instance.UserDataManager.SlotsState = state;
				OpenSlots(game);
				Assert.Equal("x50", TestGame.Label(Gold + "_GoldTurntable/_GoldTurntablePanel/gold_slots_1_label"));
				Assert.Contains("$0.99", TestGame.Label(Gold + "_GoldSpinBtn/_GoldSpinButtonLabel"));
				int diamonds = Currency.DiamondCount;
				bool played = false;
				// Set by any send of notification 72u; it must stay false until the paid spin.
				NotificationManager.Instance.RegisterListener(72u, n => played = true);

				game.Click(Gold + "_GoldSpinBtn", 0.5f);
				Assert.True(Object.FindObjectOfType<UnavailableView>() != null, "the unavailable notice shows");
				game.Wait(5f);
				Assert.True(SlotShows);
				Assert.Single(GameHost.Find(Gold + "_GoldTurntable/_GoldTurntablePanel").GetComponents<TweenRotation>());
				Assert.Equal(diamonds, Currency.DiamondCount);
				Assert.False(played);

				// Only the store's success (a test's own call) spins it: the gold-slot task counts it, the prize is paid.
				string spin = Singleton<RemoteDataManager>.Instance.mDialProducts[0].product_id;
				NotificationManager.Instance.SendNotification(20u, spin, PurchaseTests.Paid(spin));
				Assert.True(played);
				// 3 s for the wheel to stop before its angle is read.
				game.Wait(3f);
				SlotsModel prize = Singleton<SlotsManager>.Instance.GoldSlotsList[Sector(Gold + "_GoldTurntable/_GoldTurntablePanel") - 1];
				game.StepUntil(() => !SlotShows, 5f);
				// Only the diamond grant is checked; no diamond cost comes off this spin.
				Assert.Equal(diamonds + (prize.type == 1 ? prize.num : 0), Currency.DiamondCount);
			}
		}
	}
}
