/*
 * Drives the career view through its inventory, swag and statistics tabs by clicking UI paths and
 * reading sprites and labels. Suits are granted through the same reward parsing an event tier
 * uses. Helpers find an inventory card by its icon, pick an entry from a popup list and read the
 * statistics table. With them the tests check tab switching, red dots, filtering, equipping with
 * its speed bonus, duplicate copies, statistics rows and what a restart keeps.
 */
using System.Collections.Generic;
using Jalsarix;
using Jalsarix.Event;
using Logic.BigNumber;
using Logic.Localization;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CareerTests
	{
		/// <summary>
		/// UI paths of the career view, its three tab panels, the equipment detail popup and the
		/// main top bar.
		/// </summary>
		private const string Career = "UI Root/NormalRoot/CareerView/";
		private const string Swag = Career + "Panels/Content/CareerSwagPanel/";
		private const string Inventory = Career + "Panels/Content/CareerInventoryPanel/";
		private const string Stats = Career + "Panels/Content/CareerStatisticsPanel/";
		private const string Detail = TestGame.PopUps + "EquipmentDetailView/";
		private const string Top = TestGame.Main + "MainTopView/";

		private static SuitManager Suits => Singleton<InstanceManager>.Instance.SuitManager;

		private static string Text(string key) => LocalizationManager.Instance.GetLocalizationValue(key);

		/// <summary>
		/// The sprite name is how the tests tell the selected tab and the worn body part.
		/// </summary>
		private static string Sprite(string path) => GameHost.Find(path).GetComponent<UISprite>().spriteName;

		/// <summary>An event tier reward "type_id_number", given as the tier reward gives it.</summary>
		private static SuitModel Win(string reward)
		{
			int id, number;
			string type;
			// Parses the reward text into id, type and count; the type is not used, since every
			// reward here is a suit.
			EventResourceHelper.NewClothReward(reward, out id, out type, out number);
			// Adds the suit with the parsed count; the returned model lets tests equip it or read
			// its save data.
			return Suits.AddSuitModel(id, 0, number);
		}

		/// <summary>The path of the inventory card showing the icon.</summary>
		private static string Card(string icon)
		{
			// Scans the grid children in order and matches on the icon sprite, since card object
			// names carry no suit id.
			Transform grid = GameHost.Find(Inventory + "Scroll View/Grid").transform;
			for (int i = 0; i < grid.childCount; i++)
			{
				Transform card = grid.GetChild(i);
				if (card.Find("Item/Icon").GetComponent<UISprite>().spriteName == icon)
					return Inventory + "Scroll View/Grid/" + card.name;
			}
			// Fails the test when no card shows the icon, so callers never receive a path that
			// does not exist.
			Assert.Fail("no card " + icon);
			return null;
		}

		private static void Choose(TestGame game, string popup, string item)
		{
			game.Click(popup);
			// The half-second wait lets the list entry show before it is clicked; the assert
			// confirms the list took the value.
			game.Click(popup + "/List/" + item, 0.5f);
			Assert.Equal(item, GameHost.Find(popup).GetComponent<UIPopupListPro>().value);
		}

		/// <summary>The statistics rows as name to figure.</summary>
		private static Dictionary<string, string> StatRows()
		{
			Dictionary<string, string> rows = new Dictionary<string, string>();
			Transform table = GameHost.Find(Stats + "Unlocked/Scroll View/Table").transform;
			for (int i = 0; i < table.childCount; i++)
			{
				Transform row = table.GetChild(i);
				// Only rows named CareerStatItem are read, so other children of the table, such as
				// the map level grid, are left out.
				if (row.name == "CareerStatItem")
					rows[row.Find("Name").GetComponent<UILabel>().text] = row.Find("Count").GetComponent<UILabel>().text;
			}
			return rows;
		}

		[Fact]
		public void TheCareerButtonAndTheAvatarOpenTheCareerViewWhoseTabsSwitch()
		{
			TestGame game = TestGame.StartToMainView();
			game.Click(Top + "CareerBtn", 1f);
			Assert.True(TestGame.Shows(Inventory + "Viewing"));
			Assert.False(TestGame.Shows(Swag + "Figure"));
			// Leaderboard_Btn1 marks the selected tab, so the inventory tab is the default for the
			// career button.
			Assert.Equal("Leaderboard_Btn1", Sprite(Career + "InventoryBtn"));

			game.Click(Career + "SwagBtn", 0.5f);
			Assert.False(TestGame.Shows(Inventory + "Viewing"));
			Assert.Equal(Text("equip:1036"), TestGame.Label(Swag + "EquipSlots/0/Empty/Position"));
			// With nothing equipped, the swag figure shows the nude body and each slot shows its
			// empty position label.
			Assert.Equal("Nude_Body_0", Sprite(Swag + "Figure/_bodySprite"));

			game.Click(Career + "StatisticsBtn", 0.5f);
			Assert.False(TestGame.Shows(Swag + "Figure"));
			Assert.True(TestGame.Shows(Stats + "Unlocked"));
			Assert.Equal("Leaderboard_Btn1", Sprite(Career + "StatisticsBtn"));

			game.Click(Career + "CloseBtn", 1f);
			Assert.False(TestGame.Shows("UI Root/NormalRoot/CareerView"));

			// The avatar stands for the figure: it opens the Swag tab.
			game.Click(Top + "PlayerHeadBtn", 1f);
			Assert.True(TestGame.Shows(Swag + "Figure"));
			Assert.Equal("Leaderboard_Btn1", Sprite(Career + "SwagBtn"));
		}

		[Fact]
		public void StatisticsShowEachMapsFiguresItsLevelsTheEventCountsAndGoThereForALockedMap()
		{
			TestGame game = TestGame.StartToMainView();
			// 1000 in cash pays for the nine buys below.
			Singleton<InstanceManager>.Instance.MoneyManager.AddUserMoney(new BigNumber().SetNumber(1000));
			game.Wait(0.5f);
			// 1 owned + 9 reaches the first milestone of the first business: one unlock.
			for (int i = 0; i < 9; i++)
				game.Click(TestGame.Rows + "1/_BuyCostBtn");
			// Entering events (the map switch does this): two events, one entered twice.
			NewStoryUtil.OnEnterEvent("event-a");
			NewStoryUtil.OnEnterEvent("event-a");
			NewStoryUtil.OnEnterEvent("event-b");

			game.Click(Top + "CareerBtn", 1f);
			game.Click(Career + "StatisticsBtn", 0.5f);
			Dictionary<string, string> rows = StatRows();
			// One milestone gives an unlock count of 1; cash on hand must match the money text
			// with the same format flags.
			Assert.Equal("1", rows[Text("equip.total_unlocks:1015")]);
			Assert.Equal(Singleton<InstanceManager>.Instance.MoneyManager.currentUserMoney.Get3DecimalsNum(true, false), rows[Text("equip.cash_on_hand:1010")]);
			Assert.Equal("0", rows[Text("equip.total_claims:1012")]);
			// The first map's view shows exactly six rows; a change to the stats list shows up
			// here.
			Assert.Equal(6, rows.Count);
			// The map level row only exists when map level mode is on, so it is checked only then.
			if (Singleton<InstanceManager>.Instance.MoneyManager.MapLevelModeOn)
				Assert.True(TestGame.Shows(Stats + "Unlocked/Scroll View/Table/MapLevelGrid/Table/MapLevelRow/lvlNum"));

			// The event career entry counts distinct events entered: event-a twice and event-b
			// once give 2.
			Choose(game, Stats + "Viewing", Text("equip.event_career:1009"));
			rows = StatRows();
			Assert.Equal("2", rows[Text("equip.events_played:1016")]);
			Assert.Equal("0", rows[Text("equip.gold_trophy_obtained:1017")]);
			Assert.Equal(4, rows.Count);

			// A map not yet reached shows the locked panel with its name and a go-there button
			// instead of the stats table.
			Choose(game, Stats + "Viewing", Text("equip.ancient_times:1007"));
			Assert.False(TestGame.Shows(Stats + "Unlocked"));
			Assert.Equal(Text("equip.ancient_times:1007"), TestGame.Label(Stats + "Locked/MapName"));
			Assert.True(TestGame.Shows(Stats + "Locked/GoThere"));
		}

		[Fact]
		public void AWonSuitIsMarkedListedFilteredEquippedWithItsBonusAndKept()
		{
			TestGame game = TestGame.StartToMainView();
			Assert.False(TestGame.Shows(Top + "NewRewardObj"));
			// The first business's base time, taken before any suit is worn, lets the speed bonus
			// be checked below.
			double needTime = Singleton<InstanceManager>.Instance.ProductManager.GetRuntimeProductDataByID("1").NeedTime;
			Win("suit_2_1");
			game.Wait(0.2f);
			// A new suit lights the reward marker on the top bar before any view is opened.
			Assert.True(TestGame.Shows(Top + "NewRewardObj"));

			game.Click(Top + "PlayerHeadBtn", 1f);
			Assert.True(TestGame.Shows(Career + "InventoryBtn/RedDot"));
			Assert.False(TestGame.Shows(Swag + "Boosts/Speed"));
			game.Click(Career + "InventoryBtn", 0.5f);
			// Opening the inventory tab clears both its red dot and the top bar marker.
			Assert.False(TestGame.Shows(Career + "InventoryBtn/RedDot"));
			Assert.False(TestGame.Shows(Top + "NewRewardObj"));
			string card = Card("Suit_Icon_2");
			Assert.Equal(Text("equip:2202"), TestGame.Label(card + "/Item/Des"));
			// A single copy shows 0/5.
			Assert.Equal("0/5", TestGame.Label(card + "/Item/ProgressNum"));

			// Under the hats filter the jacket card hides and the empty notice shows; switching to
			// jackets brings the card back.
			Choose(game, Inventory + "Viewing", SuitConst.GetFilterKeyViewingEquip(SuitConst.FILTER_KEY_HATS));
			Assert.False(TestGame.Shows(card));
			Assert.True(TestGame.Shows(Inventory + "Empty"));
			Choose(game, Inventory + "Viewing", SuitConst.GetFilterKeyViewingEquip(SuitConst.FILTER_KEY_JAKETS));
			Assert.True(TestGame.Shows(card));

			game.Click(card + "/Menu/EquipBtn", 0.5f);
			Assert.True(TestGame.Shows(card + "/Menu/Equiped"));
			Assert.Equal("Suit_Body_1", Sprite(Top + "UserSkeleton/_bodySprite"));
			// Wearing the jacket shortens the first business's NeedTime, and the swag tab shows it
			// as a speed boost of 10.
			Assert.True(Singleton<InstanceManager>.Instance.ProductManager.GetRuntimeProductDataByID("1").NeedTime < needTime);
			game.Click(Career + "SwagBtn", 0.5f);
			Assert.Equal("Suit_Body_1", Sprite(Swag + "Figure/_bodySprite"));
			Assert.Equal(string.Format(Text("equip:1044"), "10"), TestGame.Label(Swag + "Boosts/Speed/Label"));

			game = game.Restart();
			game.StepUntil(() => GameHost.Find(TestGame.Main + "MainTopView") != null);
			game.Wait(0.5f);
			// After the restart the jacket slot still holds the suit with unique id 2, there is
			// only one owned suit, and the marker stays cleared.
			Assert.Equal(2, Suits.EquipedSuitAtPosition(SuitConst.KEY_EQUIP_LOCATION_JAKETS).saveModel.uniqueID);
			Assert.Single(Suits.AllOwnedSuit());
			Assert.Equal("Suit_Body_1", Sprite(Top + "UserSkeleton/_bodySprite"));
			Assert.False(TestGame.Shows(Top + "NewRewardObj"));
		}

		[Fact]
		public void ACardOpensItsDetailWhoseEquipWearsItAndWhoseSwapListsTheSlotsSuits()
		{
			TestGame game = TestGame.StartToMainView();
			Win("suit_1_1");
			Win("suit_2_1");
			game.Click(Top + "CareerBtn", 1f);
			// Clicking the card background opens the detail popup; for a suit not yet worn it
			// shows Equip but no Swap.
			game.Click(Card("Suit_Icon_2") + "/Item/ItemBg", 0.5f);
			Assert.Equal(Text("equip:2002"), TestGame.Label(Detail + "Name"));
			Assert.False(TestGame.Shows(Detail + "SwapBtn"));
			game.Click(Detail + "EquipBtn", 0.5f);
			Assert.False(TestGame.Shows(Detail));
			// Equipping from the detail closes it and puts the suit into the jacket slot.
			Assert.Equal(2, Suits.EquipedSuitAtPosition(SuitConst.KEY_EQUIP_LOCATION_JAKETS).saveModel.uniqueID);
			Assert.True(TestGame.Shows(Card("Suit_Icon_2") + "/Menu/Equiped"));

			game.Click(Career + "SwagBtn", 0.5f);
			// Slot 1 on the swag tab is the jacket slot; for a worn suit the detail offers Swap
			// instead of Equip.
			game.Click(Swag + "EquipSlots/1/Item/ItemBg", 0.5f);
			Assert.True(TestGame.Shows(Detail + "SwapBtn"));
			Assert.False(TestGame.Shows(Detail + "EquipBtn"));
			// Swap moves to the inventory tab filtered to the slot's kind, so the jacket shows and
			// the other suit is hidden.
			game.Click(Detail + "SwapBtn", 1f);
			Assert.False(TestGame.Shows(Detail));
			Assert.True(TestGame.Shows(Inventory + "Viewing"));
			Assert.Equal(SuitConst.GetFilterKeyViewingEquip(SuitConst.FILTER_KEY_JAKETS), GameHost.Find(Inventory + "Viewing").GetComponent<UIPopupListPro>().value);
			Assert.True(TestGame.Shows(Card("Suit_Icon_2")));
			Assert.False(TestGame.Shows(Card("Suit_Icon_1")));
		}

		[Fact]
		public void ASwapListsTheSlotsSuitsThoughTheInventoryTabWasTappedMeanwhile()
		{
			TestGame game = TestGame.StartToMainView();
			Win("suit_1_1");
			SuitModel jacket = Win("suit_2_1");
			// Equips the jacket directly, so the swag slot has a suit without going through the
			// inventory.
			Suits.EquipModel(Suits.SuitEquipPosition(jacket), jacket);
			game.Click(Top + "PlayerHeadBtn", 1f);
			game.Click(Swag + "EquipSlots/1/Item/ItemBg", 0.5f);
			// Only 0.1 s passes before the inventory tab is tapped, while the swap is still
			// switching. The jacket filter must still win over the tab's own default.
			game.Click(Detail + "SwapBtn", 0.1f);
			game.Click(Career + "InventoryBtn", 1f);
			Assert.Equal(SuitConst.GetFilterKeyViewingEquip(SuitConst.FILTER_KEY_JAKETS), GameHost.Find(Inventory + "Viewing").GetComponent<UIPopupListPro>().value);
			Assert.False(TestGame.Shows(Card("Suit_Icon_1")));
		}

		[Fact]
		public void ASuitWonAgainAddsACopyToItsShownCardAndIsKept()
		{
			TestGame game = TestGame.StartToMainView();
			Win("suit_2_1");
			game.Click(Top + "CareerBtn", 1f);
			string card = Card("Suit_Icon_2");
			Assert.Equal("0/5", TestGame.Label(card + "/Item/ProgressNum"));
			// A second copy adds to the same model: two owned copies show 2/5 on the card already
			// shown.
			SuitModel suit = Win("suit_2_2");
			game.Wait(0.2f);
			Assert.Equal("2/5", TestGame.Label(card + "/Item/ProgressNum"));
			// The copy marks the save model with the added status, keeps one card in the grid and
			// lights the top marker again.
			Assert.Equal(SuitConst.SUIT_ITEM_STATUS_ADD, suit.saveModel.statu);
			Assert.Single(GameHost.Find(Inventory + "Scroll View/Grid").GetComponentsInChildren<EquipItem>());
			Assert.True(TestGame.Shows(Top + "NewRewardObj"));

			game = game.Restart();
			game.StepUntil(() => GameHost.Find(TestGame.Main + "MainTopView") != null);
			// The stored copy count survives the restart.
			Assert.Equal(2, Suits.AllOwnedSuit()[0].saveModel.number);
		}

		[Fact]
		public void OpeningOnTheInventoryClearsItsRedDotForTheNextOpen()
		{
			TestGame game = TestGame.StartToMainView();
			Win("suit_1_1");
			game.Click(Top + "CareerBtn", 1f);
			// Opening on the inventory tab and closing clears the update flag, so a later open
			// from the avatar shows no red dot.
			game.Click(Career + "CloseBtn", 1f);
			game.Click(Top + "PlayerHeadBtn", 1f);
			Assert.False(TestGame.Shows(Career + "InventoryBtn/RedDot"));
			Assert.False(Suits.InvertoryItemHaveUpdate);
		}

		[Fact]
		public void UnlocksCountEveryMilestoneABuyReachesOnItsMap()
		{
			TestGame game = TestGame.StartToMainView();
			Singleton<InstanceManager>.Instance.MoneyManager.AddUserMoney(new BigNumber().SetNumber(1e6));
			game.Wait(0.5f);
			string toggle = TestGame.Main + "MainTopView/Expand_Btn";
			// The expand button is clicked twice, which returns the top bar to its starting state
			// before the buy.
			game.Click(toggle);
			game.Click(toggle);
			// 1 + 100 units pass the first business's four milestones (10, 25, 50, 100) at once.
			game.Click(TestGame.Rows + "1/_BuyCostBtn", 0.5f);
			Assert.Equal(101, Singleton<InstanceManager>.Instance.ProductManager.GetRuntimeProductDataByID("1").SaveData.total_number);
			// All four milestones are counted although one buy reached them, keyed at level 100.
			Assert.Equal(4, Singleton<CrossDataManager>.Instance.TotalUnlockTimesAtLevel(100));
		}
	}
}
