// Stand-in for outside code that the project names but never calls: 2D Toolkit's
// tk2dSpriteCollectionData, Zucks' AdSizeType (types only, for the build), and the namespaces
// UnityEngine.UI, UnityEngine.Advertisements and AssetBundles, whose types nothing uses.
// See README.md.
namespace UnityEngine.UI { }
namespace UnityEngine.Advertisements { }
namespace AssetBundles { }

namespace ZucksAdNetwork
{
	public enum AdSizeType { }
}

public class tk2dSpriteCollectionData : UnityEngine.MonoBehaviour { }
