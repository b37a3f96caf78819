/// <summary>
/// Values of SuitSaveModel.statu: Used is a suit already seen (SuitConst.SUIT_ITEM_STATUS_IDLE),
/// anything else still shows its red dot.
/// </summary>
public static class SuitStatu
{
	public const int Used = 0;
}
