using FyberPlugin;
using UnityEngine;

public class FyberManager : MonoBehaviour
{
	public static FyberManager Instance {get;set;}

	private Ad interstitial;
	private Ad banner;

	void Awake() {
        // A manager made by a new load of its scene replaces the one kept from before.
        if (Instance != null && Instance != this)
            Destroy(Instance.gameObject);
        Instance = this;
        DontDestroyOnLoad(gameObject);
		string appId = string.Empty;
		string securityToken = string.Empty;

#if UNITY_ANDROID && !UNITY_EDITOR
		appId = "YOUR_FYBER_APP_ID";
		securityToken = "YOUR_FYBER_SECURITY_TOKEN";
#elif UNITY_IOS && !UNITY_EDITOR
		appId = "YOUR_FYBER_APP_ID";
		securityToken = "YOUR_FYBER_SECURITY_TOKEN";
#endif
		Fyber
			.With(appId)
			.WithSecurityToken(securityToken)
			.Start();
	}

	void Start () {
        InterstitialRequester
            .Create()
            .Request();

        BannerRequester.Create()
            .WithNetworkSize(AdMobNetworkBannerSizes.SMART_BANNER)
            .Request();
	}

	void OnEnable () {
		FyberCallback.AdNotAvailable += OnAdNotAvailable;
		FyberCallback.AdAvailable += OnAdAvailable;
		FyberCallback.RequestFail += OnRequestFail;
		FyberCallback.NativeError += OnNativeExceptionReceivedFromSDK;
	}
	
	void OnDisable () {
		FyberCallback.AdNotAvailable -= OnAdNotAvailable;
		FyberCallback.AdAvailable -= OnAdAvailable;
		FyberCallback.RequestFail -= OnRequestFail;
		FyberCallback.NativeError -= OnNativeExceptionReceivedFromSDK;
	}
	
	void OnAdNotAvailable(AdFormat adFormat) {
		switch (adFormat) {
			case AdFormat.REWARDED_VIDEO:
				break;
			case AdFormat.INTERSTITIAL:
				interstitial = null;
				break;
			case AdFormat.OFFER_WALL:
				break;
			case AdFormat.BANNER:
				banner = null;
				break;
		}
	}
	
	void OnAdAvailable(Ad ad) {
		switch (ad.AdFormat) {
			case AdFormat.REWARDED_VIDEO:
				break;
			case AdFormat.INTERSTITIAL:
				interstitial = ad;
				break;
			case AdFormat.OFFER_WALL:
				break;
			case AdFormat.BANNER:
				banner = ad;
				ShowBanner();
				break;
		}
	}

	void OnRequestFail (RequestError error) {
		Debug.Log("OnRequestError: " + error.Description);
	}
    
    public void OnNativeExceptionReceivedFromSDK(string message)
    {
        Debug.Log(message);
    }

    public void ShowBanner()
    {
        if (banner != null)
        {
            banner.Start();
            banner = null;
        } else {
        	 BannerRequester.Create()
				.WithNetworkSize(AdMobNetworkBannerSizes.SMART_BANNER)
				.Request();
        }
    }

    public void ShowInterstitial()
    {
        if(interstitial!=null)
        {
            interstitial.Start();
            interstitial = null;
        }
        else
        {
            InterstitialRequester
            .Create()
            .Request();
        }
    }
}
