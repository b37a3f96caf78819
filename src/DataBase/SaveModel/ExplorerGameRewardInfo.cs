namespace DataBase.SaveModel
{
	/// <summary>
	/// What a finished explorer game hands to WindowContextData_ExplorerGame.OnCompleteGame.
	/// </summary>
	public class ExplorerGameRewardInfo
	{
	}
}
