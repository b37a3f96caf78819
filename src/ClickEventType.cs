/// <summary>
/// What a tap on a guide step does: Circle passes it on to the highlighted button, Next only
/// moves the guide on (a tap anywhere counts).
/// </summary>
public enum ClickEventType
{
	Circle,
	Next
}
