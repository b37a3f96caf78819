/// <summary>
/// Guide batches that views wait for. GildDisplayView compares GuideOnclickGildBar with the id of
/// the window whose close it hears (Notify.HandleGildGuide), so it holds the challenge window's
/// id: closing that window ends the gild bar's pause.
/// </summary>
public enum GuideBatchID
{
	GuideOnclickGildBar = 32
}
