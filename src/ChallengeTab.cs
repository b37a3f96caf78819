/// <summary>
/// The tabs of the challenge window: the task list and the daily login rewards. The window's
/// WindowContextData_Params.param and NotifyTypes.SwitchTab carry one.
/// </summary>
public enum ChallengeTab
{
	Tasks,
	DialyLogin
}
