/*
 * Empty abstract base; ShowWindowData.contextData holds its subclasses as per-window payloads.
 */
using UnityEngine;

namespace Jalsarix
{
	public abstract class BaseWindowContextData
	{
	}
}
