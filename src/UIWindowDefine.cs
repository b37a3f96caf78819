/// <summary>
/// Windows a guide step waits on, by the window ids GameUIUtils reports when a window shows.
/// </summary>
public enum UIWindowDefine
{
	kErosGalleryView = (int)Jalsarix.WindowID.WindowID_CareerView
}
