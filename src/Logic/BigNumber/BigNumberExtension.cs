namespace Logic.BigNumber
{
	public static class BigNumberExtension
	{
		/// <summary>
		/// As Get3DecimalsNum with no decimals: "123,457", "500 million", "2 billion" for 1.5 billion.
		/// </summary>
		public static string GetBigNumberStrNoDecimal(this BigNumber num, bool isShortUnit = false, bool isShowInnorMessage = true)
		{
			return num.ToText(0, isShortUnit, isShowInnorMessage);
		}
	}
}
