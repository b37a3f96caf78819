/*
 * Error kinds, callback delegates, a list-based JSON encoder contract and transport states for the
 * Socket.IO client.
 */
using System.Collections.Generic;

namespace BestHTTP.SocketIO
{
	public enum SocketIOErrors
	{
		UnknownTransport,
		UnknownSid,
		BadHandshakeMethod,
		BadRequest,
		Internal,
		User,
		Custom
	}
}

namespace BestHTTP.SocketIO.Events
{
	/// <summary>
	/// Has the same parameters as SocketIOCallback, but the two are distinct delegate types and
	/// cannot be assigned to each other.
	/// </summary>
	public delegate void SocketIOAckCallback(Socket socket, Packet packet, params object[] args);

	public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);
}

namespace BestHTTP.SocketIO.JsonEncoders
{
	public interface IJsonEncoder
	{
		List<object> Decode(string json);

		string Encode(List<object> obj);
	}
}

namespace BestHTTP.SocketIO.Transports
{
	public enum TransportStates
	{
		Connecting,
		Opening,
		Open,
		Closed,
		Paused
	}
}
