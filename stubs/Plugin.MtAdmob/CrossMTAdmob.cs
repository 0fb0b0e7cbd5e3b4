// Plain stand-in of the ad service Plugin.MtAdmob (not served here): no ad is served.
using System;
using MarcTron.Plugin.Extra;

namespace MarcTron.Plugin.Extra
{
    public enum BannerSize
    {
        Banner,
        SmartBanner,
        FullBanner
    }

    public class MTEventArgs : EventArgs
    {
    }
}

namespace MarcTron.Plugin
{
    /// <summary>
    /// A loaded rewarded ad is "watched" to its end at once: ShowRewarded raises
    /// OnUserEarnedReward. With none loaded it does nothing.
    /// </summary>
    public class CrossMTAdmob
    {
        public static CrossMTAdmob Current { get; } = new CrossMTAdmob();

        bool rewardedCargado;

        public event EventHandler<MTEventArgs> OnUserEarnedReward;

        public void LoadRewarded(string adUnitId)
        {
            rewardedCargado = true;
        }

        public void ShowRewarded()
        {
            if (rewardedCargado)
            {
                rewardedCargado = false;
                OnUserEarnedReward?.Invoke(this, new MTEventArgs());
            }
        }
    }
}
