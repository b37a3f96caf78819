/*
 * Checks that rewards paid through the flying effect reach their counters only after the
 * ManyMoneyView effect has closed, and that the flying-number window shows an amount and then
 * closes by itself. Each reward is started, and the game is stepped until the effect shows. The
 * test then confirms the counter is unchanged, steps until the effect hides, and compares the new
 * total.
 */
using Jalsarix;
using Logic.BigNumber;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MoneyFlyTests
	{
		private const string Effects = TestGame.PopUps + "ManyMoneyView";

		[Fact]
		public void ARewardThatFliesMoneyDiamondsOrGildAddsItToItsCounterWhenTheEffectEnds()
		{
			TestGame game = TestGame.StartToMainView();
			MoneyDataManager money = Singleton<InstanceManager>.Instance.MoneyManager;
			// The free bonus is expected to pay 30 minutes of earnings; this amount must be
			// non-zero for the comparison after the effect to show anything.
			BigNumber cash = CalculateMoneyUtil.GetEarnedNumberBySeconds(30 * 60d);
			Assert.False(cash.isZero());
			MonoSingleton<FreeBonusManager>.Instance.Cliam("test");
			game.StepUntil(() => TestGame.Shows(Effects), 1f);
			// While the effect is still flying, money stays at zero.
			Assert.True(money.currentUserMoney.isZero());
			game.StepUntil(() => !TestGame.Shows(Effects), 5f);
			Assert.Equal(cash.Get3DecimalsNum(), money.currentUserMoney.Get3DecimalsNum());
			Assert.Equal(cash.Get3DecimalsNum(), TestGame.Label(TestGame.Main + "MainTopView/Money_Num_Label"));

			int diamonds = MonoSingleton<CurrencyManager>.Instance.DiamondCount;
			// The slot result with arguments 7 and 1 is expected to add 7 diamonds, and the later
			// call with 3 and 4 adds 3 gild; each lands only after its effect ends.
			Singleton<SlotsManager>.Instance.OnSuccClosedSlotView(SlotView.SlotsType.FreeType, 7, 1, "");
			game.StepUntil(() => TestGame.Shows(Effects), 1f);
			Assert.Equal(diamonds.ToString(), TestGame.Label(TestGame.Main + "MainTopView/Diamond_Num_Label"));
			game.StepUntil(() => !TestGame.Shows(Effects), 5f);
			Assert.Equal((diamonds + 7).ToString(), TestGame.Label(TestGame.Main + "MainTopView/Diamond_Num_Label"));

			GildManager gild = Singleton<InstanceManager>.Instance.GildManager;
			int gildBefore = gild.CurrentGildNumber;
			Singleton<SlotsManager>.Instance.OnSuccClosedSlotView(SlotView.SlotsType.FreeType, 3, 4, "");
			game.StepUntil(() => TestGame.Shows(Effects), 1f);
			game.StepUntil(() => !TestGame.Shows(Effects), 5f);
			Assert.Equal(gildBefore + 3, gild.CurrentGildNumber);
		}

		[Fact]
		public void TheFlyingNumberShowsThePaidAmountThenClosesItself()
		{
			TestGame game = TestGame.StartToMainView();
			// As the free bonus's flying item pays out: the window, then 109 with the amount and the start.
			GameUIUtils.OnShowWindow(WindowID.WindowID_FlyMoneyNumView, null);
			NotificationManager.Instance.SendNotification(109u, new BigNumber().SetNumber(15), new Vector3(10f, 20f, 0f));
			// The label is expected to read '+', two spaces, then the amount.
			Assert.Equal("+  15", TestGame.Label(TestGame.PopUps + "FlyMoneyNumView/Content/NumLabel"));
			game.StepUntil(() => !TestGame.Shows(TestGame.PopUps + "FlyMoneyNumView"), 3f);
		}
	}
}
