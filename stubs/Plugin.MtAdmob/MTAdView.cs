// Plain stand-in of the ad service Plugin.MtAdmob (not served here): the banner view shows no ad.
using MarcTron.Plugin.Extra;
using Xamarin.Forms;

namespace MarcTron.Plugin.Controls
{
    public class MTAdView : View
    {
        public string AdsId { get; set; }
        public BannerSize AdSize { get; set; }
    }
}
