// Stand-in for the BestHTTP plugin's types that its fragments in src/BestHTTP name but do not hold (blank:
// the game makes no request through them), and its MD5 helper used by src/Jalsarix/Network.
using System.Security.Cryptography;
using System.Text;

namespace BestHTTP
{
	public class HTTPRequest { }

	public class HTTPResponse { }

	internal class ConnectionBase { }
}

namespace BestHTTP.Extensions
{
	public static class Extensions
	{
		/// <summary>The MD5 of the bytes as lower-case hex.</summary>
		public static string CalculateMD5Hash(this byte[] input)
		{
			byte[] hash = MD5.HashData(input);
			StringBuilder sb = new StringBuilder(hash.Length * 2);
			foreach (byte b in hash)
				sb.Append(b.ToString("x2"));
			return sb.ToString();
		}
	}
}

namespace BestHTTP.WebSocket
{
	public class WebSocket { }

	public class WebSocketResponse : HTTPResponse { }
}

namespace BestHTTP.WebSocket.Frames
{
	public class WebSocketFrame { }

	public class WebSocketFrameReader { }
}

namespace BestHTTP.ServerSentEvents
{
	public class EventSource { }

	public sealed class Message { }
}

namespace BestHTTP.SignalR
{
	public sealed class Connection { }
}

namespace BestHTTP.SignalR.Hubs
{
	public class Hub { }
}

namespace BestHTTP.SignalR.Messages
{
	public struct ClientMessage { }

	public sealed class MethodCallMessage { }

	public sealed class ResultMessage { }

	public sealed class FailureMessage { }

	public sealed class ProgressMessage { }
}

namespace BestHTTP.SignalR.Authentication
{
	public interface IAuthenticationProvider { }
}

namespace BestHTTP.SignalR.Transports
{
	public enum TransportStates
	{
		Initial,
		Connecting,
		Reconnecting,
		Starting,
		Started,
		Closing,
		Closed
	}

	public abstract class TransportBase { }
}

namespace BestHTTP.SocketIO
{
	public sealed class Socket { }

	public sealed class Packet { }
}
