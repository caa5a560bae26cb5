namespace DahliaAds.Common
{
    /// <summary>
    /// Bridge from the platform clients back to the public ad wrappers.
    /// </summary>
    interface IAdListener
    {
        void LoadAdSuccess();
        void LoadAdFailed();
        void LoadAdClosed();
    }
}
