/*
 * Declares the SignalR client types: connection states, message and request kinds, protocol
 * versions and transports, and event delegates that receive the Connection or Hub involved. The
 * hub interface sends ClientMessage calls and accepts incoming method calls and server messages.
 * Its failure, progress and result delegates return both the original ClientMessage and the reply.
 * Server messages expose a MessageTypes value and fill themselves through Parse, and the JSON
 * encoder contract turns objects into strings and strings into string-keyed dictionaries.
 */
using System;
using System.Collections.Generic;
using BestHTTP.SignalR.Messages;

namespace BestHTTP.SignalR
{
	public enum ConnectionStates
	{
		Initial,
		Authenticating,
		Negotiating,
		Connecting,
		Connected,
		Reconnecting,
		Closed
	}

	public enum MessageTypes
	{
		KeepAlive,
		Data,
		Multiple,
		Result,
		Failure,
		MethodCall,
		Progress
	}

	public delegate void OnClosedDelegate(Connection connection);

	public delegate void OnConnectedDelegate(Connection connection);

	/// <summary>
	/// Shares its name with the ServerSentEvents error delegate; the namespaces keep them apart, so
	/// a file that imports both must qualify the name.
	/// </summary>
	public delegate void OnErrorDelegate(Connection connection, string error);

	public delegate void OnNonHubMessageDelegate(Connection connection, object data);

	/// <summary>
	/// Receives the RequestTypes value, so one handler can tell negotiate, connect, poll and the
	/// other requests apart.
	/// </summary>
	public delegate void OnPrepareRequestDelegate(Connection connection, HTTPRequest req, RequestTypes type);

	public delegate void OnStateChanged(Connection connection, ConnectionStates oldState, ConnectionStates newState);

	/// <summary>
	/// Stored as a byte, from Protocol_2_0 = 0 to Protocol_2_2 = 2.
	/// </summary>
	public enum ProtocolVersions : byte
	{
		Protocol_2_0,
		Protocol_2_1,
		Protocol_2_2
	}

	public enum RequestTypes
	{
		Negotiate,
		Connect,
		Start,
		Poll,
		Send,
		Reconnect,
		Abort,
		Ping
	}

	public enum TransportTypes
	{
		WebSocket,
		ServerSentEvents,
		LongPoll
	}
}

namespace BestHTTP.SignalR.Authentication
{
	public delegate void OnAuthenticationFailedDelegate(IAuthenticationProvider provider, string reason);

	public delegate void OnAuthenticationSuccededDelegate(IAuthenticationProvider provider);
}

namespace BestHTTP.SignalR.Hubs
{
	public interface IHub
	{
		Connection Connection { get; set; }

		bool Call(ClientMessage msg);

		/// <summary>
		/// Takes a ulong id, the same type as IHubMessage.InvocationId.
		/// </summary>
		bool HasSentMessageId(ulong id);

		void Close();

		void OnMethod(MethodCallMessage msg);

		void OnMessage(IServerMessage msg);
	}

	public delegate void OnMethodCallCallbackDelegate(Hub hub, MethodCallMessage methodCall);

	public delegate void OnMethodCallDelegate(Hub hub, string method, params object[] args);

	public delegate void OnMethodFailedDelegate(Hub hub, ClientMessage originalMessage, FailureMessage error);

	public delegate void OnMethodProgressDelegate(Hub hub, ClientMessage originialMessage, ProgressMessage progress);

	public delegate void OnMethodResultDelegate(Hub hub, ClientMessage originalMessage, ResultMessage result);
}

namespace BestHTTP.SignalR.JsonEncoders
{
	/// <summary>
	/// Decodes into a string-keyed dictionary, unlike the SocketIO encoder, which works on lists.
	/// </summary>
	public interface IJsonEncoder
	{
		string Encode(object obj);

		IDictionary<string, object> DecodeMessage(string json);
	}
}

namespace BestHTTP.SignalR.Messages
{
	public interface IHubMessage
	{
		ulong InvocationId { get; }
	}

	public interface IServerMessage
	{
		MessageTypes Type { get; }

		/// <summary>
		/// Receives data as an untyped object, so each implementation checks its shape itself.
		/// </summary>
		void Parse(object data);
	}
}

namespace BestHTTP.SignalR.Transports
{
	public delegate void OnTransportStateChangedDelegate(TransportBase transport, TransportStates oldState, TransportStates newState);
}
