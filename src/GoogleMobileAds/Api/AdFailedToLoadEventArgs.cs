/*
 * Event data holding a Message string, declared in the GoogleMobileAds.Api namespace.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : System.EventArgs
    {
        public string Message
        {
            get;
            set;
        }
    }
}
