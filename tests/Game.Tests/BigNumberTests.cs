/*
 * Pins down the number-and-unit form, where a value is number × 1000^units and number stays below
 * 1000. Arithmetic, comparison, text output and a JSON round trip all keep that form.
 */
using LitJson;
using Logic.BigNumber;
using Xunit;

namespace Game.Tests
{
	public class BigNumberTests
	{
		private static BigNumber N(double value) => new BigNumber().SetNumber(value);

		[Fact]
		public void ArithmeticKeepsTheNumberUnderOneThousandPerUnit()
		{
			// 999 + 2 = 1001, which carries into one unit: 1.001 × 1000.
			BigNumber a = N(999).Add(N(2));
			Assert.Equal(1.001, a.number, 9);
			Assert.Equal(1, a.units);
			// 5e5 × 4 = 2e6 = 2 × 1000², so units is 2.
			Assert.Equal(2, N(5e5).Times(4).units);
			Assert.True(N(3).Minus(N(3)).isZero());
			BigNumber sum = N(1e6) + N(1);
			Assert.Equal(2, sum.units);
			// 1.5 at units 2 is 1.5e6, and over 1e12 that is 1.5e-6, so scaling by 1e6 gives back
			// 1.5.
			Assert.Equal(1.5, new BigNumber { number = 1.5, units = 2 }.Divide01(N(1e12)) * 1e6, 9);
			// 5 over 2 would be 2.5, yet the result is 1, so a quotient above one comes back as 1.
			Assert.Equal(1d, N(5).Divide01(N(2)));
		}

		[Fact]
		public void ComparisonsAcrossUnits()
		{
			Assert.True(N(1e6) > N(999999));
			// IsBiggerThan is strict, while >= and ExactEquals accept an equal value.
			Assert.False(N(7).IsBiggerThan(N(7)));
			Assert.True(N(7) >= N(7));
			Assert.True(N(7).ExactEquals(N(7)));
			Assert.True(N(0.5) < N(1));
		}

		[Fact]
		public void TextTakesItsUnitFromAMillionOn()
		{
			// Below a million the text is the whole figure with grouped digits and no unit word.
			Assert.Equal("999,999", N(999999).Get3DecimalsNum());
			Assert.Equal("1.5 million", N(1.5e6).Get3DecimalsNum());
			Assert.Equal("2.25 billion", N(2.25e9).Get3DecimalsNum());
			// The no-decimal form drops the .25 and keeps only the whole count of billions.
			Assert.Equal("2 billion", N(2.25e9).GetBigNumberStrNoDecimal());
			// The three-length form keeps three significant digits and a short suffix: 12345 gives
			// 12.3K.
			Assert.Equal("12.3K", N(12345).Get3LengthNum());
			// Rounding 999999999.9 carries into the next unit, so the text reads 1 billion rather
			// than a thousand millions.
			Assert.Equal("1 billion", N(999999999.9).Get3DecimalsNum());
		}

		[Fact]
		public void ItIsSavedAsJsonAndReadBack()
		{
			BigNumber saved = JsonMapper.ToObject<BigNumber>(JsonMapper.ToJson(new BigNumber { number = 1.25, units = 3 }));
			Assert.True(saved.ExactEquals(new BigNumber { number = 1.25, units = 3 }));
		}
	}
}
