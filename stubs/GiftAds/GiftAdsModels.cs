// Stand-in for the Gift ad-mediation SDK's set-up models that its manager interfaces take
// (src/GiftVideoAds, src/GiftInterstitialAds, src/GiftNativeAds); nothing reads their contents.
namespace GiftVideoAds
{
	public class GiftVideoInitializationModel
	{
	}
}

namespace GiftInterstitialAds
{
	public class GiftInterstitialConfigModel
	{
	}
}

namespace GiftNativeAds
{
	public class GiftUnityNativeAdsPlacementModel
	{
	}
}
