using UnityEngine;
namespace Jalsarix.Network
{
	/// <summary>
	///  Contain the code of and the error message of your request
	/// </summary>
	public struct NetworkError
	{
		/// <summary>
		/// The state of the request.
		/// </summary>
		public ErrorState state;

		/// <summary>
		/// The non-200 code error.
		/// </summary>
		public int code;

		/// <summary>
		/// The error message.
		/// </summary>
		public string message;

		/// <summary>
		/// A default NetworkError has state Unknown (value 0), code 0 and a null message, which
		/// prints as "Req State:Unknown, Code:0, msg:".
		/// </summary>
		public override string ToString ()
		{
			return string.Format ("Req State:{0}, Code:{1}, msg:{2}", state.ToString(), code, message);
		}
	}
}
