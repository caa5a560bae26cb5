/// <summary>
/// Contract for a video ad provider keyed by AdVideoManager.Zone; unlike the interstitial contract,
/// its only Show overload takes a result callback.
/// </summary>
public interface IAdVideo
{   
    void Initialize();
    void InitializeZone(AdVideoManager.Zone zone);
    void Show(AdVideoManager.Zone zone, System.Action<AdVideoManager.ShowResult> showResultCallback);
    bool IsAvailable(AdVideoManager.Zone zone);
    void Cancel(AdVideoManager.Zone zone);
    void Close(AdVideoManager.Zone zone);
    bool IsClose(AdVideoManager.Zone zone);
}
