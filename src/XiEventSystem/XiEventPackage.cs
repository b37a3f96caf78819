namespace XiEventSystem
{
    /// <summary>
    /// Distinct from the Jalsarix.Network delegates despite identical signatures.
    /// </summary>
    public delegate void OnFail(NetworkError error);
    public delegate void OnSuccess(string result);

    public delegate void RequestFail(NetworkError error);
    public delegate void RequestSuccess<T_Output>(T_Output output);

}
