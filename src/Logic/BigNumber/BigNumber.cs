using System;
using System.Globalization;

namespace Logic.BigNumber
{
	/// <summary>
	/// A number too large for a double's printing: the value is number × 1000^units. After each
	/// operation number is kept in [1, 1000) (or is 0 with units 0); values below 1 keep units 0.
	/// The two public fields are what LitJson saves, e.g. {"number":1.5,"units":2} is 1.5 million.
	/// </summary>
	public class BigNumber : ICloneable
	{
		private const double BASE = 1000d;

		// Unit names by units; past the table a unit is written as e.g. "e66".
		private static readonly string[] UNIT_NAMES =
		{
			"", "thousand", "million", "billion", "trillion", "quadrillion", "quintillion", "sextillion",
			"septillion", "octillion", "nonillion", "decillion", "undecillion", "duodecillion", "tredecillion",
			"quattuordecillion", "quindecillion", "sexdecillion", "septendecillion", "octodecillion",
			"novemdecillion", "vigintillion"
		};

		private static readonly string[] UNIT_SHORT_NAMES =
		{
			"", "K", "M", "B", "T", "Qa", "Qi", "Sx", "Sp", "Oc", "No", "Dc", "UDc", "DDc", "TDc", "QaDc",
			"QiDc", "SxDc", "SpDc", "OcDc", "NoDc", "Vg"
		};

		public double number;

		public int units;

		public BigNumber()
		{
		}

		public BigNumber SetNumber(double value)
		{
			return SetNumber(value, 0);
		}

		public BigNumber SetNumber(double value, int unit)
		{
			number = value;
			units = unit;
			return Normalize();
		}

		public BigNumber SetNumber(BigNumber other)
		{
			number = other.number;
			units = other.units;
			return this;
		}

		public BigNumber Add(BigNumber other)
		{
			if (units >= other.units)
			{
				number += other.number / Math.Pow(BASE, units - other.units);
			}
			else
			{
				number = number / Math.Pow(BASE, other.units - units) + other.number;
				units = other.units;
			}
			return Normalize();
		}

		public BigNumber Add(double value)
		{
			return Add(new BigNumber().SetNumber(value));
		}

		public BigNumber Minus(BigNumber other)
		{
			return Add(new BigNumber { number = -other.number, units = other.units });
		}

		public BigNumber Times(double value)
		{
			number *= value;
			return Normalize();
		}

		/// <summary>Strictly greater.</summary>
		public bool IsBiggerThan(BigNumber other)
		{
			return Compare(this, other) > 0;
		}

		public bool ExactEquals(BigNumber other)
		{
			return number == other.number && units == other.units;
		}

		public bool isZero()
		{
			return number == 0d;
		}

		/// <summary>this / other, clamped to [0, 1].</summary>
		public double Divide01(BigNumber other)
		{
			return Math.Clamp(number / other.number * Math.Pow(BASE, units - other.units), 0d, 1d);
		}

		public object Clone()
		{
			return MemberwiseClone();
		}

		public static BigNumber operator *(BigNumber a, BigNumber b)
		{
			return new BigNumber().SetNumber(a.number * b.number, a.units + b.units);
		}

		public static BigNumber operator *(BigNumber a, double b)
		{
			return ((BigNumber)a.Clone()).Times(b);
		}

		public static BigNumber operator +(BigNumber a, BigNumber b)
		{
			return ((BigNumber)a.Clone()).Add(b);
		}

		public static bool operator <(BigNumber a, BigNumber b)
		{
			return Compare(a, b) < 0;
		}

		public static bool operator >(BigNumber a, BigNumber b)
		{
			return Compare(a, b) > 0;
		}

		public static bool operator <=(BigNumber a, BigNumber b)
		{
			return Compare(a, b) <= 0;
		}

		public static bool operator >=(BigNumber a, BigNumber b)
		{
			return Compare(a, b) >= 0;
		}

		/// <summary>
		/// Up to 3 decimals, trailing zeros dropped. With isShowInnorMessage an amount below a million
		/// is written out ("123,456.789"); without it every amount from a thousand on takes its unit
		/// ("123.457 thousand"). isShortUnit writes the unit short ("1.5M") instead of as a word
		/// ("1.5 million").
		/// </summary>
		public string Get3DecimalsNum(bool isShortUnit = false, bool isShowInnorMessage = true)
		{
			return ToText(3, isShortUnit, isShowInnorMessage);
		}

		/// <summary>Three significant digits with a short unit from a thousand on: "999", "12.3K", "1.23M".</summary>
		public string Get3LengthNum()
		{
			return ToText(-1, true, false);
		}

		/// <summary>Whole angels below a million ("12,345"), then as Get3DecimalsNum ("1.235 million").</summary>
		public string AngelNumber()
		{
			return ToText(units < 2 ? 0 : 3, false, true);
		}

		public override string ToString()
		{
			return Get3DecimalsNum();
		}

		/// <summary>
		/// decimals -1 means three significant digits. fullBelowMillion writes amounts under a million
		/// without a unit.
		/// </summary>
		internal string ToText(int decimals, bool isShortUnit, bool fullBelowMillion)
		{
			BigNumber n = ((BigNumber)Clone()).Normalize();
			int unit = fullBelowMillion && n.units < 2 ? 0 : n.units;
			double value = n.number * Math.Pow(BASE, n.units - unit);
			if (decimals < 0)
			{
				decimals = Math.Abs(value) >= 100d ? 0 : Math.Abs(value) >= 10d ? 1 : 2;
			}
			value = Math.Round(value, decimals, MidpointRounding.AwayFromZero);
			// Rounding can reach the next unit: 999.9996 million is shown as 1 billion.
			if (unit == 0 && fullBelowMillion)
			{
				if (Math.Abs(value) >= BASE * BASE)
				{
					value /= BASE * BASE;
					unit = 2;
				}
			}
			else if (Math.Abs(value) >= BASE)
			{
				value /= BASE;
				unit++;
			}
			string text = value.ToString(decimals > 0 ? "#,0." + new string('#', decimals) : "#,0", CultureInfo.InvariantCulture);
			if (unit == 0)
			{
				return text;
			}
			if (unit >= UNIT_NAMES.Length)
			{
				return text + "e" + (unit * 3);
			}
			return isShortUnit ? text + UNIT_SHORT_NAMES[unit] : text + " " + UNIT_NAMES[unit];
		}

		private BigNumber Normalize()
		{
			if (number == 0d)
			{
				units = 0;
				return this;
			}
			while (Math.Abs(number) >= BASE)
			{
				number /= BASE;
				units++;
			}
			while (Math.Abs(number) < 1d && units > 0)
			{
				number *= BASE;
				units--;
			}
			return this;
		}

		private static int Compare(BigNumber a, BigNumber b)
		{
			if (a.units >= b.units)
			{
				return a.number.CompareTo(b.number / Math.Pow(BASE, a.units - b.units));
			}
			return (a.number / Math.Pow(BASE, b.units - a.units)).CompareTo(b.number);
		}
	}
}
