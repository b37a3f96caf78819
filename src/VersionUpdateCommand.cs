/// <summary>
/// One-method interface; implementers supply OnVersionUpdate, which takes no arguments and returns
/// nothing.
/// </summary>
public interface VersionUpdateCommand
{
	void OnVersionUpdate();
}
