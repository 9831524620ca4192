// Stand-in for the ad services and the promotion web view (AdManager, AdInterstitial,
// AdEscapeBaner, ActPackage): ads are not rebuilt; these print what they would show. The
// promotion counts as switched on, and with no web view here its load always fails.
// See README.md.
using UnityEngine;

public class AdManager : MonoBehaviour
{
	public static bool IsAd;

	public static AdManager Instance { get { return FindObjectOfType<AdManager>(); } }

	public void BannerShow(string bannerName)
	{
		Debug.Log("ad: banner " + bannerName + " shown");
	}

	/// <summary>An empty name hides every banner.</summary>
	public void BannerHide(string bannerName)
	{
		Debug.Log("ad: banner " + (bannerName == string.Empty ? "all" : bannerName) + " hidden");
	}
}

public class AdInterstitial : MonoBehaviour
{
	public void Init()
	{
		Debug.Log("ad: interstitial ready");
	}
}

public class AdEscapeBaner : MonoBehaviour
{
	public void Init()
	{
		Debug.Log("ad: escape banner ready");
	}

	public void Show()
	{
		Debug.Log("ad: escape banner shown");
	}

	public void Hide()
	{
		Debug.Log("ad: escape banner hidden");
	}
}

public class ActPackage : MonoBehaviour
{
	public System.Action<bool> OnUniWebComplete;

	public bool EnableDisplay()
	{
		return true;
	}

	public void LoadUniWebView()
	{
		Debug.Log("ad: promotion not loaded (no web view)");
		if (OnUniWebComplete != null) OnUniWebComplete(false);
	}

	public void Close()
	{
		Debug.Log("ad: promotion closed");
	}
}
