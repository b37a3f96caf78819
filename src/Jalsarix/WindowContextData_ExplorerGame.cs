/*
 * Context data carrying a callback that receives an ExplorerGameRewardInfo.
 */
using DataBase.SaveModel;
using System;

namespace Jalsarix
{
	public class WindowContextData_ExplorerGame : BaseWindowContextData
	{
		public Action<ExplorerGameRewardInfo> OnCompleteGame;
	}
}
