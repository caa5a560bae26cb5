namespace DahliaAds.Common
{
    /// <summary>
    /// Bridge from the platform clients back to the public ad wrappers.
    /// Each method matches one of the three ad outcomes: load success, load failure, and close.
    /// </summary>
    interface IAdListener
    {
        void LoadAdSuccess();
        void LoadAdFailed();
        void LoadAdClosed();
    }
}
