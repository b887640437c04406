namespace GoogleMobileAds.Api
{
    using System;

    /// <summary>
    /// Custom Native event arguments.
    /// </summary>
    public class CustomNativeEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the Native Template Ad associated with the event.
        /// </summary>
        /// <value>The CustomNativeTemplateAd.</value>
        public CustomNativeTemplateAd nativeAd
        {
            // Both accessors are public, so any handler receiving the event can replace the ad it
            // carries.
            get;
            set;
        }
    }
}
