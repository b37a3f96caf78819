// Stand-in for the ByteDance (DalbeBex) ad SDK's BUAdRequest: the ad request handed to a load; it carries
// nothing the stand-in needs.
namespace DalbeBex
{
	public sealed class BUAdRequest
	{
	}
}
