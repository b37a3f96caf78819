namespace XiEventSystem
{
    public enum ErrorState
    {
        /// <summary>
        /// Unknown is 0 and so the default; not interchangeable with Jalsarix.Network.ErrorState.
        /// </summary>
        Unknown,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut
    }
}
