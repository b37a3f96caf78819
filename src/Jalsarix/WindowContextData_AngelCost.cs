/*
 * Immutable context data holding a BigNumber parameter, an upgrade id and a type code. The two
 * factories fix the type code: 1 for UpgradeCostContextData and 2 for ManagerCostContextData.
 */
using Logic.BigNumber;

namespace Jalsarix
{
	public class WindowContextData_AngelCost : BaseWindowContextData
	{
		public BigNumber Param
		{
			get
			{
				return this.param;
			}
		}

		public int UpgradeId
		{
			get
			{
				return this.upgradeID;
			}
		}

		public int UpgradeType
		{
			get
			{
				return this.upgradeType;
			}
		}

		/// <summary>
		/// The fields are set only here; afterwards the class exposes nothing but getters.
		/// </summary>
		public WindowContextData_AngelCost(BigNumber param, int upgradeID, int upgradeType)
		{
			this.upgradeType = upgradeType;
			this.param = param;
			this.upgradeID = upgradeID;
		}

		public static WindowContextData_AngelCost UpgradeCostContextData(BigNumber param, int upgradeID)
		{
			return new WindowContextData_AngelCost(param, upgradeID, 1);
		}

		public static WindowContextData_AngelCost ManagerCostContextData(BigNumber param, int upgradeID)
		{
			return new WindowContextData_AngelCost(param, upgradeID, 2);
		}

		private BigNumber param;

		private int upgradeID;

		private int upgradeType;
	}
}
