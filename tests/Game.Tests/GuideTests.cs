/*
 * Runs the in-game guide. Its steps show a dialog and an arrow over a target and wait for a tap on
 * their own area or on the target. Each finished step is recorded so that it does not return after
 * a restart. Besides the built-in guides for the first business, the manager, the first map, the
 * angels and the career, tests add their own one-step guide models tied to the menu window through
 * MenuGuide. Where the map list or the first-open record needs it, the tests build the window's
 * objects themselves or clear a private static field by reflection.
 */
using System.Reflection;
using Jalsarix;
using Logic.BigNumber;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GuideTests
	{
		private const string Guide = TestGame.PopUps + "GuideView/";

		private static GuideManager Guides => Singleton<GuideManager>.Instance;

		private static RuntimeProductData Product(string id) => Singleton<InstanceManager>.Instance.ProductManager.GetRuntimeProductDataByID(id);

		private static bool GuideShows => GameUIUtils.IsShowWindow(WindowID.WindowID_GuideView);

		/// <summary>Waits until the step's dialog says the text and the step takes a tap (0.8 s after it shows).</summary>
		private static void StepUntilStep(TestGame game, int dialogType, string text)
		{
			string label = Guide + "CharactersDialogue_Type" + dialogType + "/DialogUILabel";
			// Polled until the text matches, then 0.9 s passes so that the step already takes the
			// next click.
			game.StepUntil(() => TestGame.Shows(label) && TestGame.Label(label) == text);
			game.Wait(0.9f);
		}

		[Fact]
		public void ANewGamePointsAtTheFirstBusinessWhoseTapRunsItAndMovesOnAlsoAfterARestart()
		{
			TestGame game = TestGame.StartToMainView();
			StepUntilStep(game, 1, "Welcome! Tap your first business to earn cash.");
			Assert.True(TestGame.Shows(Guide + "_arrowRoot/Down"));
			Vector3 row = GameHost.Find(TestGame.Rows + "1").transform.position;
			// The arrow points down from 120 units above its target.
			Assert.Equal(row + new Vector3(0, 120, 0), GameHost.Find(Guide + "_arrowRoot").transform.position);

			// A tap on the guide's own area is passed on to the business, which starts its run.
			game.Click(Guide + "GuideClickArea", 0.1f);
			Assert.True(Product("1").SaveData.isRun);
			Assert.False(TestGame.Shows(Guide + "CharactersDialogue_Type1"));
			StepUntilStep(game, 2, "Hire a manager to run your business for you.");
			// By the time the manager step shows, the one-second run has paid its revenue of 1.
			Assert.Equal("1", TestGame.Label(TestGame.Main + "MainTopView/Money_Num_Label"));
			Assert.True(Guides.CheckHasFinishedStepGuide(102001));

			// The finished step does not come back; the guide goes on at the manager step.
			game = game.Restart();
			game.StepUntil(() => GuideShows);
			StepUntilStep(game, 2, "Hire a manager to run your business for you.");
			Assert.True(TestGame.Shows(Guide + "_managerGuideView/_hireButton"));
		}

		[Fact]
		public void TheManagerGuideHiresTheFirstManagerForFreeAndTheBusinessRunsByItself()
		{
			TestGame game = TestGame.StartToMainView();
			StepUntilStep(game, 1, "Welcome! Tap your first business to earn cash.");
			game.Click(Guide + "GuideClickArea");
			StepUntilStep(game, 2, "Hire a manager to run your business for you.");

			game.Click(Guide + "GuideClickArea", 0.3f);
			// The guide stays up while the hired manager flies to the business row.
			Assert.True(GuideShows);
			Assert.False(Product("1").SaveData.isAuto);
			// After the flight the manager record holds business 1, and step 102006 marks the
			// manager guide done.
			game.Wait(1.5f);
			Assert.False(GuideShows);
			Assert.True(Product("1").SaveData.isAuto);
			Assert.Equal("[1]", PlayerPrefs.GetString("100_ManagerRecords"));
			Assert.True(Guides.CheckHasFinishedStepGuide(102006));

			game = game.Restart();
			game.StepUntil(() => TestGame.Shows(TestGame.Main + "MainTopView"));
			game.Wait(2f);
			Assert.False(GuideShows);
			Assert.True(Product("1").SaveData.isAuto);
			// A business run by its manager keeps earning, so the label changes within 2.5 s.
			string before = TestGame.Label(TestGame.Main + "MainTopView/Money_Num_Label");
			game.Wait(2.5f);
			Assert.NotEqual(before, TestGame.Label(TestGame.Main + "MainTopView/Money_Num_Label"));
		}
	
		private const string MapList = TestGame.PopUps + "AdventureView/_StorysView/storyScrollView/";

		private const string StoryNew = TestGame.Main + "MainBottomView/_StoryNew";

		/// <summary>The first guide done, money enough for the first map, and a business bought
		/// (a buy refreshes the map button's markers).</summary>
		private static TestGame StartAbleToBuyTheFirstMap()
		{
			TestGame game = TestGame.StartToMainView();
			Guides.OnGuideEnd(102);
			Singleton<InstanceManager>.Instance.MoneyManager.AddUserMoney(new BigNumber().SetNumber(1e30));
			game.Wait(0.5f);
			game.Click(TestGame.Rows + "2/_LockBtn", 0.5f);
			return game;
		}

		/// <summary>The map list where the adventure window (the maps issue's) has it: a StorysView
		/// with one item a map, the main map first.</summary>
		private static StorysView OpenMapList(int items)
		{
			GameObject window = new GameObject("AdventureView");
			// TrimEnd turns the pop-up path prefix into the pop-up root's own path.
			window.transform.SetParent(GameHost.Find(TestGame.PopUps.TrimEnd('/')).transform, false);
			GameObject list = Prefabs.Spawn("_StorysView", typeof(StorysView));
			list.transform.SetParent(window.transform, false);
			for (int i = 0; i < items; i++)
				Prefabs.Spawn("Map" + i, typeof(StoryItemView)).transform.SetParent(list.transform.Find("storyScrollView"), false);
			StorysView storys = list.GetComponent<StorysView>();
			storys.InitPanel();
			return storys;
		}

		[Fact]
		public void AMapThatCanBeBoughtIsPointedAtOnceInTheMapListThenTheStoryMarkerGoesOff()
		{
			TestGame game = StartAbleToBuyTheFirstMap();
			Assert.True(TestGame.Shows(StoryNew));

			OpenMapList(3);
			// The arrow points at Map1, the first map after the main map.
			StepUntilStep(game, 1, "A new map can be bought now: tap to unlock it.");
			Vector3 button = GameHost.Find(MapList + "Map1").transform.position;
			Assert.Equal(button + new Vector3(0, 120, 0), GameHost.Find(Guide + "_arrowRoot").transform.position);
			Assert.True(TestGame.Shows(StoryNew));

			bool offerRemoved = false;
			// Set if the guided buy sends the remove-offer notification; the test requires that it
			// does not.
			NotificationManager.Instance.RegisterListener(NotificationDefine.REMOVE_SNEAKYOFFER, n => offerRemoved = true);
			game.Click(Guide + "GuideClickArea", 0.5f);
			Assert.False(GuideShows);
			Assert.True(Guides.CheckHasFinishedStepGuide(301001));
			Assert.False(TestGame.Shows(StoryNew));
			Assert.False(offerRemoved);
			// The guided tap bought the map, which the event manager now reports as a persistent
			// unlock of 101.
			Assert.True(MonoSingleton<Jalsarix.Event.EventManager>.Instance.IsPersistenceUnlock(101));

			// Pointed at once: the map list opened again shows no guide.
			OpenMapList(3);
			game.Wait(2f);
			Assert.False(GuideShows);
		}
	
		/// <summary>A one-step guide on the menu window (the cash express window, whose guide is
		/// 105001, comes with its own issue): the step points at the close button and passes the tap on.</summary>
		private static GuideModel MenuGuide(int id, GuideCheckType checkType)
		{
			// The step id is the guide id times 1000 plus 1. The trigger is the menu window's id
			// as text, so opening that window starts the step.
			GuideModel step = new GuideModel
			{
				id = id, stepid = id * 1000 + 1, check_type = checkType, trigger_condition = ((int)WindowID.WindowID_BottomMenuView).ToString(),
				guide_obj_path = "BottomMenuView", click_btn_path = "CloseButton", show_mask = true, min_mask_radius = 100, max_mask_radius = 400,
				click_event_type = ClickEventType.Circle, arrow_dir = (int)ArrowDir.Down,
				character_dialog_type = GuideCharacterDialogType.CharacterDialogType_3, dialog_text = "Close the menu " + id
			};
			// Added to the guide models the manager reads. The first-open test adds it again after
			// its restart.
			Singleton<InstanceManager>.Instance.CSVModelManager.GuideModels.Add(step);
			return step;
		}

		private static void OpenMenu(TestGame game) => game.Click(TestGame.Main + "MainBottomView/_MenuBtn", 0.5f);

		[Fact]
		public void AGuideTiedToAWindowShowsWhenTheWindowOpensAndItsTapReachesTheWindowsButton()
		{
			TestGame game = TestGame.StartToMainView();
			Guides.OnGuideEnd(102);
			MenuGuide(900, GuideCheckType.OpenView);
			game.Wait(0.5f);
			Assert.False(GuideShows);

			OpenMenu(game);
			StepUntilStep(game, 3, "Close the menu 900");
			Assert.True(TestGame.Shows(Guide + "_arrowRoot/Down"));
			game.Click(Guide + "GuideClickArea", 0.5f);
			// The tap on the guide's area reaches the menu's close button, which closes the
			// window.
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_BottomMenuView));
			Assert.False(GuideShows);
			Assert.True(Guides.CheckHasFinishedStepGuide(900001));

			OpenMenu(game);
			game.Wait(1f);
			// A finished guide does not show again when the window reopens.
			Assert.False(GuideShows);
		}
	
		[Fact]
		public void AStepThatLeadsOnAtOnceReportsItselfAsDoneNotTheNextStep()
		{
			TestGame game = TestGame.StartToMainView();
			Guides.OnGuideEnd(102);
			GuideModel first = MenuGuide(902, GuideCheckType.OpenView);
			// Both steps start as 902001. The second becomes 902002, and the first, of the Next
			// type, leads to it.
			GuideModel second = MenuGuide(902, GuideCheckType.OpenView);
			first.click_event_type = ClickEventType.Next;
			first.next_step_id = second.stepid = 902002;
			System.Collections.Generic.List<int> done = new System.Collections.Generic.List<int>();
			NotificationManager.Instance.RegisterListener(NotificationDefine.kGuideStepDone, n => done.Add((int)n.param[0]));
			game.Wait(0.5f);

			OpenMenu(game);
			StepUntilStep(game, 3, "Close the menu 902");
			game.Click(Guide + "GuideClickArea");
			// Only the tapped step is reported done, though the view has already moved on to the
			// next step.
			Assert.Equal(new[] { 902001 }, done);
			Assert.Equal(902002, GameHost.Find(Guide.TrimEnd('/')).GetComponent<GuideView>().curStepGuideId);
		}

		[Fact]
		public void AGuideEndedByAWindowSwitchShowsTheObjectItsCloneStepHid()
		{
			TestGame game = TestGame.StartToMainView();
			Guides.OnGuideEnd(102);
			// Ending guide 110 keeps the career window's own guide from showing when that window
			// opens below.
			Guides.OnGuideEnd(110);
			GuideModel step = MenuGuide(903, GuideCheckType.OpenView);
			// A Clone mask hides the real Expand_Btn while the step shows.
			step.mask_type = MaskType.Clone;
			step.guide_obj_path = TestGame.Main + "MainTopView/Expand_Btn";
			game.Wait(0.5f);

			OpenMenu(game);
			StepUntilStep(game, 3, "Close the menu 903");
			Assert.False(TestGame.Shows(TestGame.Main + "MainTopView/Expand_Btn"));
			// The menu closes by its own button, and the career window opens: the step's check fails.
			game.Click(TestGame.PopUps + "BottomMenuView/CloseButton", 0.5f);
			game.Click(TestGame.Main + "MainTopView/CareerBtn", 0.5f);
			Assert.False(GuideShows);
			// Ending the guide this way must show the hidden object again.
			Assert.True(TestGame.Shows(TestGame.Main + "MainTopView/Expand_Btn"));
		}

		/// <summary>A new process has no record of the windows opened (the tests share one).</summary>
		private static void ForgetOpenedWindows() =>
			typeof(GameUIUtils).GetField("firstOpenWindowDic", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

		[Fact]
		public void AFirstOpenGuideShowsOnlyAtTheWindowsFirstOpenOfARunAndNotOverAnotherGuide()
		{
			TestGame game = TestGame.StartToMainView();
			// Cleared before the guide is added, so the menu's next open counts as its first.
			ForgetOpenedWindows();
			MenuGuide(901, GuideCheckType.FirstOpenView);
			StepUntilStep(game, 1, "Welcome! Tap your first business to earn cash.");
			OpenMenu(game);
			game.Wait(1f);
			// The first guide keeps its dialog, because the first-open guide does not replace a
			// guide that is already showing.
			Assert.Equal("Welcome! Tap your first business to earn cash.", TestGame.Label(Guide + "CharactersDialogue_Type1/DialogUILabel"));
			Assert.False(TestGame.Shows(Guide + "CharactersDialogue_Type3"));

			game.Click(TestGame.PopUps + "BottomMenuView/CloseButton", 0.5f);
			Guides.OnGuideEnd(102);
			game.Wait(0.5f);
			OpenMenu(game);
			game.Wait(1f);
			Assert.False(GuideShows);
			// The menu was already opened once in this run, so the guide neither shows nor is
			// finished.
			Assert.False(Guides.CheckHasFinishedStepGuide(901001));

			game = game.Restart();
			ForgetOpenedWindows();
			// The model is added again for the new run.
			MenuGuide(901, GuideCheckType.FirstOpenView);
			game.StepUntil(() => TestGame.Shows(TestGame.Main + "MainBottomView/_MenuBtn"));
			game.Wait(0.5f);
			OpenMenu(game);
			StepUntilStep(game, 3, "Close the menu 901");
		}

		[Fact]
		public void NoMapIsPointedAtWhileItsCostIsNotCovered()
		{
			TestGame game = TestGame.StartToMainView();
			Guides.OnGuideEnd(102);
			game.Wait(0.5f);
			// No money was given, so the first map's cost is not covered.
			OpenMapList(3);
			game.Wait(2f);
			Assert.False(GuideShows);
			Assert.False(Guides.CheckHasFinishedStepGuide(301001));
		}

		private const string AngelView = TestGame.PopUps + "AngelView/";

		/// <summary>The first guide done, the angels unlocked and 150 of them to claim (business 2
		/// bought), and the angel view opened from the top bar.</summary>
		private static TestGame OpenAngelViewWithAngelsToClaim()
		{
			TestGame game = TestGame.StartToMainView();
			Guides.OnGuideEnd(102);
			CommonDataManager.Instance.ClaimUnlocked = true;
			Singleton<InstanceManager>.Instance.MoneyManager.AddUserMoney(new BigNumber().SetNumber(1e15));
			game.Wait(0.5f);
			game.Click(TestGame.Rows + "2/_LockBtn", 0.5f);
			game.Click(TestGame.Main + "MainTopView/Angel_Parent/Angel_Btn", 0.1f);
			return game;
		}

		[Fact]
		public void TheAngelGuidePointsAtTheClaimWhenTheAngelViewOpensAndEndsWithTheViewsOwnClaim()
		{
			TestGame game = OpenAngelViewWithAngelsToClaim();
			StepUntilStep(game, 1, "Claim your angels: each one raises the profits of all your businesses.");
			Vector3 claim = GameHost.Find(AngelView + "_ClaimBtn").transform.position;
			Assert.Equal(claim + new Vector3(0, 120, 0), GameHost.Find(Guide + "_arrowRoot").transform.position);

			// Tapping the claim button itself, not the guide's area, finishes the step and goes on
			// to the claim dialog.
			game.Click(AngelView + "_ClaimBtn", 0.5f);
			Assert.True(Guides.CheckHasFinishedStepGuide(GameConst.GUIDE_STEPID_ANGLECLIAM));
			Assert.False(GuideShows);
			Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_AdClaimDialog));

			game.Click(TestGame.PopUps + "AdClaimDialog/_CloseBtn", 1f);
			// Waits out the claim's reset animation before reopening the angel view.
			game.StepUntil(() => !GameUIUtils.IsShowWindow(WindowID.WindowID_AngelResetAnimView), 5f);
			game.Click(TestGame.Main + "MainTopView/Angel_Parent/Angel_Btn", 1f);
			Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_AngelView));
			Assert.False(GuideShows);
		}

		[Fact]
		public void ATapOnTheAngelGuidesOwnAreaIsNotPassedToTheClaimSoTheClaimDoesNotComeBackToTheGuide()
		{
			TestGame game = OpenAngelViewWithAngelsToClaim();
			StepUntilStep(game, 1, "Claim your angels: each one raises the profits of all your businesses.");
			// A tap on the guide's area finishes the step and closes the guide but does not open
			// the claim dialog, so the angel view stays open.
			game.Click(Guide + "GuideClickArea", 0.5f);
			Assert.False(GuideShows);
			Assert.True(Guides.CheckHasFinishedStepGuide(GameConst.GUIDE_STEPID_ANGLECLIAM));
			Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_AngelView));
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_AdClaimDialog));
		}

		/// <summary>
		/// The career view sits under the normal root, not the pop-up root.
		/// </summary>
		private const string Career = "UI Root/NormalRoot/CareerView/";

		[Fact]
		public void TheCareerGuideShowsWhenTheCareerViewOpensAndItsTapOpensTheOutfitsTab()
		{
			TestGame game = TestGame.StartToMainView();
			Guides.OnGuideEnd(102);
			game.Wait(0.5f);
			game.Click(TestGame.Main + "MainTopView/CareerBtn", 0.1f);
			StepUntilStep(game, 1, "Your career: tap here to see the outfits you can wear.");
			// Figure shows only on the outfits tab, so it tells which tab is open.
			Assert.False(TestGame.Shows(Career + "Panels/Content/CareerSwagPanel/Figure"));

			game.Click(Guide + "GuideClickArea", 0.5f);
			Assert.True(TestGame.Shows(Career + "Panels/Content/CareerSwagPanel/Figure"));
			Assert.False(GuideShows);
			Assert.True(Guides.CheckHasFinishedStepGuide(110001));

			game.Click(Career + "CloseBtn", 1f);
			game.Click(TestGame.Main + "MainTopView/CareerBtn", 1f);
			Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_CareerView));
			// With step 110001 done, the guide does not show again.
			Assert.False(GuideShows);
		}
	}
}
