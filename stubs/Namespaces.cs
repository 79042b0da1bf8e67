// Stand-ins for the Unity Ads and Google Mobile Ads namespaces, which the scripts name in usings but
// whose types they never call.
namespace UnityEngine.Advertisements { }

namespace GoogleMobileAds.Api { }
