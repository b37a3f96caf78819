/*
 * Shared enums, delegates and small interfaces for the HTTP library and its sub-namespaces:
 * request methods, protocol kinds, authentication types, heartbeat updates, form encodings, log
 * levels and statistics queries. The request-related delegates pass the originating HTTPRequest
 * along with the response, redirect target or progress counts.
 */
using System;
using System.Collections.Generic;

namespace BestHTTP
{
	/// <summary>
	/// Internal callback that receives the ConnectionBase that was recycled.
	/// </summary>
	internal delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);

	/// <summary>
	/// Stored as a byte, from Get = 0 through Patch = 5.
	/// </summary>
	public enum HTTPMethods : byte
	{
		Get,
		Head,
		Post,
		Put,
		Delete,
		Patch
	}

	public interface IProtocol
	{
		bool IsClosed { get; }

		void HandleEvents();
	}

	/// <summary>
	/// The only delegate here with a bool result; it receives the original request, its response
	/// and the redirect Uri.
	/// </summary>
	public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);

	/// <summary>
	/// Download counts are int, while the upload delegate below uses long.
	/// </summary>
	public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, int downloaded, int downloadLength);

	public delegate void OnHeaderEnumerationDelegate(string header, List<string> values);

	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

	public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);

	public enum SupportedProtocols
	{
		Unknown,
		HTTP,
		WebSocket,
		ServerSentEvents
	}
}

namespace BestHTTP.Authentication
{
	public enum AuthenticationTypes
	{
		Unknown,
		Basic,
		Digest
	}
}

namespace BestHTTP.Extensions
{
	public interface IHeartbeat
	{
		void OnHeartbeatUpdate(TimeSpan dif);
	}
}

namespace BestHTTP.Forms
{
	public enum HTTPFormUsage
	{
		Automatic,
		UrlEncoded,
		Multipart,
		Unity
	}
}

namespace BestHTTP.Logger
{
	/// <summary>
	/// Values rise from All = 0 to None = 5.
	/// </summary>
	public enum Loglevels
	{
		All,
		Information,
		Warning,
		Error,
		Exception,
		None
	}
}

namespace BestHTTP.Statistics
{
	/// <summary>
	/// Bits 1, 2 and 4 can be combined; All is 255, which sets every bit of the byte and so
	/// includes each named flag.
	/// </summary>
	[Flags]
	public enum StatisticsQueryFlags : byte
	{
		Connections = 1,
		Cache = 2,
		Cookies = 4,
		All = 255
	}
}
