/*
 * Context data carrying one untyped object, which receivers must cast themselves.
 */
using UnityEngine;

namespace Jalsarix
{
	public class WindowContextData_Params : BaseWindowContextData
	{
		public object param;
	}
}
