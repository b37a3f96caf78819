/// <summary>
/// One reward of a login day. type: LoginRewardManager.TYPE_GOLD (diamonds), TYPE_CASH_EXPRESS
/// (cash express uses), TYPE_INSTANT_MONEY (one bottom prop of id num), TYPE_GILD_CURRENY (gild).
/// </summary>
public class LoginReward
{
	public int type;

	public int num;
}
