// Stand-in for the Fyber ad service plug-in: every request is answered on the next frame, never
// inside Request; an ad shown says so, and a rewarded video or an interstitial is watched through.
using System;
using UnityEngine;

namespace FyberPlugin
{
    public enum AdFormat
    {
        REWARDED_VIDEO,
        INTERSTITIAL,
        OFFER_WALL,
        BANNER
    }

    public enum AdMobNetworkBannerSizes
    {
        SMART_BANNER
    }

    public class Fyber
    {
        internal static bool started;

        /// <summary>
        /// The app ID is ignored, as is the security token below, and no service is contacted.
        /// </summary>
        public static Fyber With(string appId) => new Fyber();

        public Fyber WithSecurityToken(string securityToken) => this;

        public Fyber Start()
        {
            started = true;
            return this;
        }
    }

    public class Ad
    {
        public AdFormat AdFormat { get; internal set; }

        public void Start()
        {
            Debug.Log("ad shows: " + AdFormat);
            // A rewarded video or an interstitial always counts as watched to the end here,
            // whereas the real service can also report an ad closed early or failed.
            if (AdFormat == AdFormat.REWARDED_VIDEO || AdFormat == AdFormat.INTERSTITIAL)
            {
                FyberCallback.finished(new AdResult { AdFormat = AdFormat, Status = "OK", Message = "CLOSE_FINISHED" });
            }
        }
    }

    public class AdResult
    {
        public AdFormat AdFormat;
        public string Status;
        public string Message;
    }

    public class RequestError
    {
        public string Description;
    }

    public static class FyberCallback
    {
        public static event Action<Ad> AdAvailable;
        public static event Action<AdFormat> AdNotAvailable;
        public static event Action<AdResult> AdFinished;
        public static event Action<RequestError> RequestFail;
        public static event Action<string> NativeError;

        internal static void finished(AdResult result)
        {
            Engine.nextFrame.Add(() => AdFinished?.Invoke(result));
        }

        /// <summary>
        /// Before Fyber is started a request fails; after, an ad of that format is available.
        /// </summary>
        internal static void answer(AdFormat format)
        {
            Engine.nextFrame.Add(() =>
            {
                if (Fyber.started)
                {
                    AdAvailable?.Invoke(new Ad { AdFormat = format });
                }
                else
                {
                    RequestFail?.Invoke(new RequestError { Description = "Fyber is not started" });
                }
            });
        }
    }

    public class RewardedVideoRequester
    {
        public static RewardedVideoRequester Create() => new RewardedVideoRequester();

        public RewardedVideoRequester NotifyUserOnCompletion(bool notify) => this;

        public void Request() => FyberCallback.answer(AdFormat.REWARDED_VIDEO);
    }

    public class InterstitialRequester
    {
        public static InterstitialRequester Create() => new InterstitialRequester();

        public void Request() => FyberCallback.answer(AdFormat.INTERSTITIAL);
    }

    public class BannerRequester
    {
        public static BannerRequester Create() => new BannerRequester();

        public BannerRequester WithNetworkSize(AdMobNetworkBannerSizes size) => this;

        public void Request() => FyberCallback.answer(AdFormat.BANNER);
    }
}
