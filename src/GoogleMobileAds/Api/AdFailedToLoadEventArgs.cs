namespace GoogleMobileAds.Api
{
    using System;

    /// <summary>
    /// Ad failed to load event args that give the error code of the event.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the message associated with the error.
        /// </summary>
        /// <value>The response message.</value>
        public string Message { get; set; }
    }
}
