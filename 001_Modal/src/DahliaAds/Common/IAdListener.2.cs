namespace DahliaAds.Common
{
    /// <summary>
    /// Each method matches one of the three ad outcomes: load success, load failure, and close.
    /// </summary>
    internal interface IAdListener
    {
        void LoadAdSuccess();
        void LoadAdFailed();
        void LoadAdClosed();
    }
}
