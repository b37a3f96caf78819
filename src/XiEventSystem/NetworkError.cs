namespace XiEventSystem
{
    /// <summary>
    /// The failure that XiEventSystem's OnFail and RequestFail report; distinct from
    /// Jalsarix.Network.NetworkError.
    /// </summary>
    public struct NetworkError
    {
        public ErrorState state;
        public int code;
        public string message;
    }
}
