/// <summary>
/// Money move targets numbered 1 to 3; the default value 0 has no name.
/// </summary>
public enum ManyMoneyMoveType
{
	MoveToMainTopView = 1,
	MoveToShopView,
	MoveToExchangeView
}
