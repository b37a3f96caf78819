using UnityEngine;

/// <summary>
/// One currency-gain effect queued by ManyMoneyManager and played by ManyMoneyView: what was
/// gained, how much, and where the particles start and fly to.
/// </summary>
public class ManyMoneyViewModel
{
	public ManyMoneyType moneyType;

	public ParticleSysType sysType;

	public ManyMoneyMoveType moveType;

	public BigNumber addMoney;

	public int addDiamond;

	public int addProfit;

	public int addSkip;

	public int addCashExpress;

	public string addReason;

	public bool useDefaultPos;

	public bool showMask;

	public int particleMaxNum;

	public Vector3 effectOriginPos;

	public Vector3 effectTargetPos;

	public object param;
}
