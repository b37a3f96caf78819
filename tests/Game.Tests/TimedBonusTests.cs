using Jalsarix;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TimedBonusTests
	{
		private const string Double = TestGame.PopUps + "DoubleCash/";
		private const string SpeedUp = TestGame.PopUps + "SpeedUpView/";
		private const string SpeedUpEntry = TestGame.Main + "Activity/_Grid/03_SpeedUp";

		private static BonusManager Bonus => Singleton<InstanceManager>.Instance.BonusManager;

		private static TestGame StartPastGuide()
		{
			TestGame game = TestGame.StartToMainView();
			Singleton<GuideManager>.Instance.OnGuideEnd(102);
			game.Wait(0.1f);
			return game;
		}

		[Fact]
		public void TheTvButtonsVideoDoublesTheRevenueForTheTimeShownWhichCountsDownAndTheTaskCountsItsHours()
		{
			TestGame game = StartPastGuide();
			RevenueTempBonusTask task = FreeBonusTests.NewTask<RevenueTempBonusTask>(8);
			game.Click(TestGame.Main + "MainBottomView/_VideoBtn", 0.5f);
			Assert.Equal("00:00:00", TestGame.Label(Double + "_TimeLabel"));
			Assert.Equal("10", TestGame.Label(Double + "_DiamondLabel"));

			game.Click(Double + "_VideoBtn", 0.1f);
			Assert.Equal("04:00:00", TestGame.Label(Double + "_TimeLabel"));
			Assert.Equal(4, task.curProgress);
			game.Click(Double + "_CloseBtn", 1f);
			Assert.StartsWith("03:59:5", TestGame.Label(TestGame.Main + "MainBottomView/_DoubleCashTime"));
			game.Click(TestGame.Rows + "1/_BuyOneBtn", 1.5f);
			Assert.Equal("2", TestGame.Label(TestGame.Main + "MainTopView/Money_Num_Label"));
			game.Wait(3f);
			Assert.StartsWith("03:59:5", TestGame.Label(TestGame.Main + "MainBottomView/_DoubleCashTime"));
			Assert.True(Bonus.Double_Cash_TimeLength <= 4 * 3600 - 4);
		}

		[Fact]
		public void EachPayStepsTheRateUpToItsMaximumAndTheTimeUpToADay()
		{
			TestGame game = StartPastGuide();
			game.Click(TestGame.Main + "MainBottomView/_VideoBtn", 0.5f);
			game.Click(Double + "_VideoBtn", 0.1f);
			game.Click(Double + "_VideoBtn", 0.1f);
			Assert.Equal(4, Bonus.Doubel_Cash_Bonus_Times);
			for (int i = 0; i < 5; i++)
				game.Click(Double + "_VideoBtn", 0.1f);
			Assert.Equal(86399, Bonus.Double_Cash_TimeLength);

			LevelDataManager.Instance.DoubleCashTimes = BonusManager.MaxDoubleCashTime - 1;
			game.Click(Double + "_VideoBtn", 0.1f);
			Assert.Equal(BonusManager.MaxDoubleCashTime, Bonus.Doubel_Cash_Bonus_Times);
			game.Click(Double + "_VideoBtn", 0.1f);
			Assert.Equal(BonusManager.MaxDoubleCashTime, Bonus.Doubel_Cash_Bonus_Times);
		}

		[Fact]
		public void AFirstDoubleCashLongerThanADayIsCappedToo()
		{
			StartPastGuide();
			Bonus.UpdateDoubleCashBonus(2, 100000);
			Assert.Equal(86399, Bonus.Double_Cash_TimeLength);
		}

		[Fact]
		public void TooFewDiamondsOfferTheShopAndSpendNothingEnoughPayForTheTime()
		{
			TestGame game = StartPastGuide();
			CommonDataManager.Instance.DiamondCurrentCount = 9;
			game.Click(TestGame.Main + "MainBottomView/_VideoBtn", 0.5f);

			game.Click(Double + "_DiamondBtn", 0.5f);
			Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_ShopView));
			Assert.Equal(9, MonoSingleton<CurrencyManager>.Instance.DiamondCount);
			Assert.Equal(0, Bonus.Double_Cash_TimeLength);
			game.Click(TestGame.PopUps + "ShopView/_CloseBtn", 1f);

			CommonDataManager.Instance.DiamondCurrentCount = 10;
			game.Click(Double + "_DiamondBtn", 0.1f);
			Assert.Equal(0, MonoSingleton<CurrencyManager>.Instance.DiamondCount);
			Assert.Equal(4 * 3600, Bonus.Double_Cash_TimeLength);
		}

		[Fact]
		public void TheSpeedUpEntrysVideoRunsTheCyclesTwiceAsFastForTheTimeShownUpToTwelveHours()
		{
			TestGame game = FreeBonusTests.StartWithBusinesses(8);
			RuntimeProductData first = Singleton<InstanceManager>.Instance.ProductManager.GetRuntimeProductDataByID("1");
			double needTime = first.NeedTime;
			SpeedUpTempBonusTask task = FreeBonusTests.NewTask<SpeedUpTempBonusTask>(9);
			game.Wait(11f);
			Assert.False(TestGame.Shows(SpeedUpEntry));
			FreeBonusTests.Unlock(game, 9);
			game.StepUntil(() => TestGame.Shows(SpeedUpEntry), 11f);
			Assert.Equal("加速", TestGame.Label(SpeedUpEntry + "/timeLabel"));

			game.Click(SpeedUpEntry, 0.5f);
			game.Click(SpeedUp + "_VideoBtn", 2.5f);
			Assert.Equal(needTime / 2, first.NeedTime, 6);
			Assert.Equal(4, task.curProgress);
			Assert.StartsWith("03:59:5", TestGame.Label(SpeedUp + "_TimeLabel"));
			game.Click(SpeedUp + "_CloseBtn", 1.5f);
			Assert.StartsWith("03:59:5", TestGame.Label(SpeedUpEntry + "/timeLabel"));

			game.Click(SpeedUpEntry, 0.5f);
			for (int i = 0; i < 3; i++)
				game.Click(SpeedUp + "_VideoBtn", 0.1f);
			Assert.Equal(12 * 3600, Bonus.SpeedUpLeftTimeLength);
		}
	}
}
