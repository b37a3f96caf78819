/// <summary>
/// Currency kinds numbered 1 to 6; the default value 0 matches no member.
/// </summary>
public enum ManyMoneyType
{
	Money = 1,
	Diamond,
	Skip,
	CashExpress,
	DropMoney,
	Gild
}
