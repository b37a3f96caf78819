/*
 * Event delegates for a WebSocket, each passing the socket first, plus the IExtension contract. An
 * extension adds its negotiation to the HTTPRequest, checks the WebSocketResponse, and then
 * adjusts frame headers and encodes or decodes payloads.
 */
using System;
using BestHTTP.WebSocket.Frames;

namespace BestHTTP.WebSocket
{
	public delegate void OnWebSocketBinaryDelegate(WebSocket webSocket, byte[] data);

	/// <summary>
	/// The close code arrives as a ushort next to a text message.
	/// </summary>
	public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, ushort code, string message);

	public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);

	public delegate void OnWebSocketErrorDescriptionDelegate(WebSocket webSocket, string reason);

	public delegate void OnWebSocketIncompleteFrameDelegate(WebSocket webSocket, WebSocketFrameReader frame);

	public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);

	public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);
}

namespace BestHTTP.WebSocket.Extensions
{
	public interface IExtension
	{
		void AddNegotiation(HTTPRequest request);

		bool ParseNegotiation(WebSocketResponse resp);

		/// <summary>
		/// Receives the current header byte and returns the byte to use in its place.
		/// </summary>
		byte GetFrameHeader(WebSocketFrame writer, byte inFlag);

		byte[] Encode(WebSocketFrame writer);

		/// <summary>
		/// Decode receives the frame header byte along with the payload, while Encode receives only
		/// the frame writer.
		/// </summary>
		byte[] Decode(byte header, byte[] data);
	}
}
