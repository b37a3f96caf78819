namespace GiftUnityAdsHelper
{
    /// <summary>
    /// Delegate for updating ad logs to display on debug panel
    /// </summary>
    public delegate void DebugEventLogUpdate();
}
