// Stand-in for the Facebook SDK and Unity Ads packages: MissionsHandler and Menu import their
// namespaces and use nothing in them. An empty namespace is seen only inside its own compilation, so
// these are compiled with the game's scripts.
namespace Facebook.Unity { }

namespace UnityEngine.Advertisements { }
