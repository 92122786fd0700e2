namespace GoogleMobileAds.Api
{
    using System;

    /// <summary>
    /// Event arguments passed when an ad fails to load.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the message associated with this event.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }
    }
}
