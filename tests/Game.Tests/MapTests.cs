/*
 * Tests the adventure view's map list and travel between maps. OpenMaps unlocks the poultry farm
 * when the map button is hidden, then opens the list. Enter taps a map, waits for the loading
 * scene, then waits for a main view with the expected CurrentMapID. BackToMainMap taps a return
 * button and waits until LevelManager is off map level. The tests cover unlock costs paid in money
 * or gild, each map's separate money and rows, unlock costs paid from the main map's money,
 * per-map level targets, the event map carousel and the new story window.
 */
using Jalsarix;
using Jalsarix.Event;
using Logic.BigNumber;
using Player;
using Xunit;

namespace Game.Tests
{
	public class MapTests
	{
		private const string Maps = TestGame.PopUps + "AdventureView/_StorysView/storyScrollView/";

		private static MoneyDataManager Money => Singleton<InstanceManager>.Instance.MoneyManager;

		private static GildManager Gild => Singleton<InstanceManager>.Instance.GildManager;

		private static EventManager Events => MonoSingleton<EventManager>.Instance;

		private static void Give(double amount) => Money.AddUserMoney(new BigNumber().SetNumber(amount));

		/// <summary>
		/// Sprite of a map's unlock button: the theory below pairs MAP_BTN_ORANGE with an unlock
		/// that goes through and MAP_BTN_GRAY with one that does not.
		/// </summary>
		private static string UnlockSprite(string map) =>
			GameHost.Find(Maps + map + "/_UnlockBtn/_UnlockBtnSprite").GetComponent<UISprite>().spriteName;

		private static void OpenMaps(TestGame game)
		{
			// The map button shows once the poultry farm is unlocked.
			if (!TestGame.Shows(TestGame.Main + "MainBottomView/_MapBtn"))
				game.UnlockPoultryFarm();
			game.Click(TestGame.Main + "MainBottomView/_MapBtn", 1f);
		}

		/// <summary>Taps a map of the list and steps until its main screen shows.</summary>
		private static void Enter(TestGame game, string map, int mapId)
		{
			game.Click(Maps + map);
			// Waiting for the loading scene first means the next wait matches the main view built
			// after the load, not the one already on screen.
			game.StepUntil(() => TestGame.SceneIs(LevelManager.LOADING_SCENE_NAME));
			game.StepUntil(() => LevelManager.Instance.CurrentMapID == mapId && GameHost.Find(TestGame.Main + "MainTopView") != null);
			game.Wait(0.5f);
		}

		private static void BackToMainMap(TestGame game, string button)
		{
			game.Click(button);
			// IsMapLevel false marks the main map.
			game.StepUntil(() => !LevelManager.Instance.IsMapLevel && GameHost.Find(TestGame.Main + "MainTopView") != null);
			game.Wait(0.5f);
		}

		[Fact]
		public void TheMapButtonListsTheMainMapAndTheLockedMapsWithTheirCosts()
		{
			TestGame game = TestGame.StartToMainView();
			OpenMaps(game);
			// Map0 is the current map and has no unlock button. Map1 is locked at a cost of 1B and
			// is gray with no money. Map2 is listed at 50, the gild price paid in the gild test.
			Assert.Equal("主地图", TestGame.Label(Maps + "Map0/_MapNameLabel"));
			Assert.True(TestGame.Shows(Maps + "Map0/_CurrentMapTag"));
			Assert.False(TestGame.Shows(Maps + "Map0/_UnlockBtn"));
			Assert.Equal("远古时代", TestGame.Label(Maps + "Map1/_MapNameLabel"));
			Assert.True(TestGame.Shows(Maps + "Map1/_LockRoot"));
			Assert.Equal("1B", TestGame.Label(Maps + "Map1/_UnlockBtn/_UnlockCostLabel"));
			Assert.Equal(StoryConst.MAP_BTN_GRAY, UnlockSprite("Map1"));
			Assert.Equal("西部荒野", TestGame.Label(Maps + "Map2/_MapNameLabel"));
			Assert.Equal("50", TestGame.Label(Maps + "Map2/_UnlockBtn/_UnlockCostLabel"));
			game.Click(TestGame.PopUps + "AdventureView/_CloseBtn", 1f);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_AdventureView));
		}

		[Fact]
		public void AMapTapInTheFirstFrameListsTheMapsToo()
		{
			TestGame first = TestGame.StartToMainView();
			first.UnlockPoultryFarm();
			// Quits and starts a new TestGame on the same save folder, stepping only until the map
			// button has a click handler, so the tap lands in the first usable frame.
			GameHost.Quit();
			TestGame game = new TestGame(first.SaveFolder);
			game.StepUntil(() => GameHost.Find(TestGame.Main + "MainBottomView/_MapBtn")?.GetComponent<UIEventListener>()?.onClick != null);
			game.Click(TestGame.Main + "MainBottomView/_MapBtn", 1f);
			Assert.Equal("远古时代", TestGame.Label(Maps + "Map1/_MapNameLabel"));
			// Both buttons are gray: Map1 has no money behind it, and Map2 waits for Map1 to be
			// open.
			Assert.Equal(StoryConst.MAP_BTN_GRAY, UnlockSprite("Map1"));
			Assert.Equal(StoryConst.MAP_BTN_GRAY, UnlockSprite("Map2"));
		}

		[Theory]
		[InlineData(1.5e9, true, "500M")]
		[InlineData(1e9, true, "0")]
		[InlineData(9e8, false, "900M")]
		public void UnlockingWithMoneyTakesTheCostOrWithTooLittleChangesNothing(double money, bool unlocks, string left)
		{
			TestGame game = TestGame.StartToMainView();
			Give(money);
			game.Wait(0.5f);
			OpenMaps(game);
			Assert.Equal(unlocks ? StoryConst.MAP_BTN_ORANGE : StoryConst.MAP_BTN_GRAY, UnlockSprite("Map1"));
			game.Click(Maps + "Map1/_UnlockBtn", 0.5f);
			// Get3LengthNum gives the short form with a unit suffix, as in 500M or 0.
			Assert.Equal(left, Money.currentUserMoney.Get3LengthNum());
			Assert.Equal(unlocks, Events.IsPersistenceUnlock(EventManager.AncientTimesMapId));
			Assert.Equal(!unlocks, TestGame.Shows(Maps + "Map1/_LockRoot"));

			// After a Restart, both the unlock and the remaining money are read back from the
			// save.
			game = game.Restart();
			game.StepUntil(() => GameHost.Find(TestGame.Main + "MainTopView") != null);
			game.Wait(0.5f);
			Assert.Equal(unlocks, Events.IsPersistenceUnlock(EventManager.AncientTimesMapId));
			Assert.Equal(left, Money.currentUserMoney.Get3LengthNum());
		}

		[Fact]
		public void UnlockingWithGildTakesTheGildOnceTheMapBeforeIsOpen()
		{
			TestGame game = TestGame.StartToMainView();
			// 60 gild against Map2's cost of 50 leaves 10 once it is bought.
			Gild.AddGildNumber(60);
			OpenMaps(game);
			// The map before it is locked: gray, and a tap does nothing.
			Assert.Equal(StoryConst.MAP_BTN_GRAY, UnlockSprite("Map2"));
			game.Click(Maps + "Map2/_UnlockBtn", 0.5f);
			Assert.Equal(60, Gild.CurrentGildNumber);

			// Opens Map1 directly, then closes and reopens the view so that Map2's button is
			// rebuilt orange.
			Events.UnlockPersistenceMap(EventManager.AncientTimesMapId);
			game.Click(TestGame.PopUps + "AdventureView/_CloseBtn", 1f);
			OpenMaps(game);
			Assert.Equal(StoryConst.MAP_BTN_ORANGE, UnlockSprite("Map2"));
			game.Click(Maps + "Map2/_UnlockBtn", 0.5f);
			Assert.Equal(10, Gild.CurrentGildNumber);
			Assert.True(Events.IsPersistenceUnlock(EventManager.OldWestMapId));
			// Once bought, Map2's unlock button hides.
			Assert.False(TestGame.Shows(Maps + "Map2/_UnlockBtn"));
		}

		[Fact]
		public void AMapKeepsItsOwnMoneyAndBusinessesAndSoDoesTheMainMap()
		{
			TestGame game = TestGame.StartToMainView();
			Give(100);
			game.Wait(0.5f);
			// Row 1 goes to two units on the main map; mainMoney snapshots the balance that should
			// return later.
			game.Click(TestGame.Rows + "1/_BuyCostBtn", 0.5f);
			string mainMoney = Money.currentUserMoney.Get3DecimalsNum();
			Events.UnlockPersistenceMap(EventManager.AncientTimesMapId);

			OpenMaps(game);
			Enter(game, "Map1", EventManager.AncientTimesMapId);
			Assert.True(LevelManager.Instance.isPersistenceMap);
			// The new map starts with 0 money and its own row 1 at one unit.
			Assert.Equal("0", TestGame.Label(TestGame.Main + "MainTopView/Money_Num_Label"));
			Assert.Equal("1", TestGame.Label(TestGame.Rows + "1/_ItemCount"));
			game.Click(TestGame.Rows + "1/_BuyOneBtn", 1.5f);
			// After the row tap and 1.5 seconds, Map1 holds 1, kept apart from the main map.
			Assert.Equal("1", Money.currentUserMoney.Get3DecimalsNum());

			BackToMainMap(game, TestGame.Main + "Activity/_Grid/07_Return");
			// Back on the main map, its own money and two units return, and the return entry in
			// the activity column is gone.
			Assert.Equal(mainMoney, Money.currentUserMoney.Get3DecimalsNum());
			Assert.Equal("2", TestGame.Label(TestGame.Rows + "1/_ItemCount"));
			Assert.Null(GameHost.Find(TestGame.Main + "Activity/_Grid/07_Return"));

			game = game.Restart();
			game.StepUntil(() => GameHost.Find(TestGame.Main + "MainTopView") != null);
			game.Wait(0.5f);
			Assert.Equal(mainMoney, Money.currentUserMoney.Get3DecimalsNum());
			OpenMaps(game);
			Enter(game, "Map1", EventManager.AncientTimesMapId);
			// Re-entering after a Restart gives back Map1's saved 1 and its single unit.
			Assert.Equal("1", Money.currentUserMoney.Get3DecimalsNum());
			Assert.Equal("1", TestGame.Label(TestGame.Rows + "1/_ItemCount"));
		}

		[Fact]
		public void TheBottomBarsReturnButtonLeadsBackToTheMainMap()
		{
			TestGame game = TestGame.StartToMainView();
			Events.UnlockPersistenceMap(EventManager.AncientTimesMapId);
			OpenMaps(game);
			Enter(game, "Map1", EventManager.AncientTimesMapId);
			BackToMainMap(game, TestGame.Main + "MainBottomView/_ReturnBtn");
			Assert.Equal(EventManager.MainPersistenceMapId, LevelManager.Instance.CurrentMapID);
		}

		[Fact]
		public void AMapBoughtWithMoneyInsideAnotherMapIsPaidFromTheMainMoney()
		{
			TestGame game = TestGame.StartToMainView();
			// Sets map 102's remote unlock cost to money, with number 2.0 and unit 3, which the
			// list shows as 2B. The next test uses the same JSON.
			RemoteDataManager.Instance.FromJson("{\"remote_config\":{\"switchers_config\":{\"unlock_map_cost\":[{\"map_id\":102,\"unlock_cost_num\":2.0,\"unlock_cost_unit\":3,\"currency_type\":0}]}}}");
			Give(3e9);
			game.Wait(0.5f);
			Events.UnlockPersistenceMap(EventManager.AncientTimesMapId);
			OpenMaps(game);
			Enter(game, "Map1", EventManager.AncientTimesMapId);
			OpenMaps(game);
			Assert.Equal("2B", TestGame.Label(Maps + "Map2/_UnlockBtn/_UnlockCostLabel"));
			game.Click(Maps + "Map2/_UnlockBtn", 0.5f);
			Assert.True(Events.IsPersistenceUnlock(EventManager.OldWestMapId));
			// Map1's own money is zero here, yet the unlock succeeds, so the 2B is taken from the
			// main map's 3e9.
			Assert.True(Money.currentUserMoney.isZero());

			game.Click(TestGame.PopUps + "AdventureView/_CloseBtn", 1f);
			BackToMainMap(game, TestGame.Main + "MainBottomView/_ReturnBtn");
			// 3e9 minus 2e9 leaves 1B on the main map.
			Assert.Equal("1B", Money.currentUserMoney.Get3LengthNum());
		}

		[Fact]
		public void AMapBoughtWithMoneyOnTheMainMapLeavesTheMoneyOfAnotherMapAlone()
		{
			TestGame game = TestGame.StartToMainView();
			RemoteDataManager.Instance.FromJson("{\"remote_config\":{\"switchers_config\":{\"unlock_map_cost\":[{\"map_id\":102,\"unlock_cost_num\":2.0,\"unlock_cost_unit\":3,\"currency_type\":0}]}}}");
			Events.UnlockPersistenceMap(EventManager.AncientTimesMapId);
			OpenMaps(game);
			Enter(game, "Map1", EventManager.AncientTimesMapId);
			game.Click(TestGame.Rows + "1/_BuyOneBtn", 1.5f);
			BackToMainMap(game, TestGame.Main + "MainBottomView/_ReturnBtn");
			Give(3e9);
			game.Wait(0.5f);
			OpenMaps(game);
			game.Click(Maps + "Map2/_UnlockBtn", 0.5f);
			// The 2B comes from the main money, 3e9 down to 1B; Map1 still holds the 1 earned
			// there.
			Assert.Equal("1B", Money.currentUserMoney.Get3LengthNum());

			Enter(game, "Map1", EventManager.AncientTimesMapId);
			Assert.Equal("1", Money.currentUserMoney.Get3DecimalsNum());
		}

		[Fact]
		public void EachMapRisesInLevelAtItsOwnTargets()
		{
			TestGame game = TestGame.StartToMainView();
			Give(1000);
			game.Wait(1f);
			// 1000 money puts the main map at level 1.
			Assert.Equal(1, Money.CurMapLevel);
			// The first guide's window holds the star reward back until it closes.
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_TaskRewardView));
			// Ending guide 102 releases the star reward window that its window was holding back.
			Singleton<GuideManager>.Instance.OnGuideEnd(102);
			game.Wait(1f);
			Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_TaskRewardView));
			GameUIUtils.OnCloseWindow(WindowID.WindowID_TaskRewardView);

			Events.UnlockPersistenceMap(EventManager.AncientTimesMapId);
			OpenMaps(game);
			Enter(game, "Map1", EventManager.AncientTimesMapId);
			Give(1000);
			game.Wait(1f);
			// In Map1, 1000 falls short of its first target and the level stays 0 with no reward;
			// 10000 in total reaches level 1 and the reward shows.
			Assert.Equal(0, Money.CurMapLevel);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_TaskRewardView));
			Give(9000);
			game.Wait(1f);
			Assert.Equal(1, Money.CurMapLevel);
			Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_TaskRewardView));
		}

		[Fact]
		public void ALifetimeTotalPastEveryTargetWithNoSavedLevelStartsAtTheLastLevelWithNoGoalLeft()
		{
			TestGame game = TestGame.StartToMainView();
			// A claim of 1.5 million angels sets the lifetime total to 10^23.
			Money.CheckAndResetTotalMoney(new BigNumber().SetNumber(1.5e6));
			// The listener is registered before the reloaded main view appears, so any goal sent
			// during load would be counted; none is expected, and the level is read after a small
			// gain of 1.
			game = game.Restart();
			int goals = 0;
			NotificationManager.Instance.RegisterListener(NotificationType.ON_PLAYER_REACH_GOAL, n => goals++);
			game.StepUntil(() => GameHost.Find(TestGame.Main + "MainTopView") != null);
			Give(1);
			game.Wait(0.5f);
			Assert.Equal(10, Money.CurMapLevel);
			Assert.Equal(0, goals);
		}

		[Fact]
		public void AMapTapAfterARequestForAMapThatCannotBeEnteredStillEntersIt()
		{
			TestGame game = TestGame.StartToMainView();
			Events.UnlockPersistenceMap(EventManager.AncientTimesMapId);
			OpenMaps(game);
			// The request a map tap sends, here for the map being played.
			NotificationManager.Instance.SendNotification(144u, EventManager.MainPersistenceMapId);
			Enter(game, "Map1", EventManager.AncientTimesMapId);
		}

		[Fact]
		public void TheEventMapsGoRoundLeftwardsPastTheFirst()
		{
			TestGame game = TestGame.StartToMainView();
			OpenMaps(game);
			string panel = TestGame.PopUps + "AdventureView/_EventPanel/";
			game.Click(TestGame.PopUps + "AdventureView/_EventTab", 0.5f);
			UICenterOnChild center = GameHost.Find(panel + "_EventUIScrollView/Grid").GetComponent<UICenterOnChild>();
			// One step right, then three steps left: the first left step centers Christmas, and
			// the next two go round past it to Halloween, then Carnival. Each step is checked by
			// the centered item's background sprite.
			game.Click(panel + "_nextEventBtn", 0.5f);
			foreach (string map in new[] { "Christmas", "Halloween", "Carnival" })
			{
				game.Click(panel + "_lastEventBtn", 0.5f);
				Assert.Equal("Event_" + map + "_Islands", center.centeredObject.transform.Find("MapItemBg").GetComponent<UISprite>().spriteName);
			}
		}

		[Fact]
		public void TheNewStoryWindowOpensAndItsCloseButtonClosesIt()
		{
			TestGame game = TestGame.StartToMainView();
			// HadNewEvent must be true for TryShowNewStoryView to open the window.
			Events.HadNewEvent = true;
			NewStoryUtil.TryShowNewStoryView();
			// Its move tween waits for the coin message, so the window stays.
			game.Wait(2f);
			Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_NewStoryView));
			game.Click(TestGame.PopUps + "NewStoryView/CloseBtn", 1f);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_NewStoryView));
		}
	}
}
