/// <summary>
/// Contract for an interstitial ad provider addressed per AdInterstitialManager.Zone, with setup,
/// availability check, display with or without a result callback, cancel and close.
/// </summary>
public interface IAdInterstitial
{
    void Initialize();
    void InitializeZone(AdInterstitialManager.Zone zone);
    void Show(AdInterstitialManager.Zone zone);
    void Show(AdInterstitialManager.Zone zone, System.Action<AdInterstitialManager.ShowResult> showResultCallback);
    bool IsAvailable(AdInterstitialManager.Zone zone);
    void Cancel(AdInterstitialManager.Zone zone);
    void Close(AdInterstitialManager.Zone zone);
    bool IsClose(AdInterstitialManager.Zone zone);
}
