/// <summary>
/// How a tutorial step that waits on a window moves on; sent with
/// NotifyTypes.UpdateTutorialLayersArrivedNextStep.
/// </summary>
public enum TutorialNextTypes
{
	TYPE_CLICK
}
