/*
 * Declares failure and success callback delegates; RequestSuccess is generic over its output type.
 */
namespace Jalsarix.Network
{
    public delegate void OnFail(NetworkError error);
    public delegate void OnSuccess(string result);

    public delegate void RequestFail(NetworkError error);
    public delegate void RequestSuccess<Output>(Output output);

}
