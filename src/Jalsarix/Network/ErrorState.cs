namespace Jalsarix.Network
{
    /// <summary>
    /// Unknown is 0 and so the default; XiEventSystem.ErrorState is a distinct type.
    /// </summary>
    public enum ErrorState
    {
        Unknown,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut
    }
}
