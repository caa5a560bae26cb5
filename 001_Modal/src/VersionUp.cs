/*
 * Version-up dialog: Start sets a localized notice, gives the store button its sprite, shows the
 * button and routes its clicks to OnClickOpenStore, which plays a click sound and hands off to
 * Util.OpenStoreURL.
 */
using UnityEngine;
using MiniJSON;

public class VersionUp : ErrorBase
{
    public enum DeviceType
    {
        Andriod,
        iOS
    }

    /// <summary>
    /// スプライト名.
    /// </summary>
    private string spriteName__ { get { return "googleplay_jp"; } }

    /// <summary>
    /// Start.
    /// </summary>
    protected override void Start()
    {
        var goButtonStore = this.transform.FindChild("InfoBG/ButtonStore").gameObject;
        var sprite = this.transform.FindChild("InfoBG/ButtonStore/Background").GetComponent<UISprite>();

        var label = this.transform.FindChild("InfoBG/InnerBG/Label").GetComponent<UILabel>();
        label.text = L10n.Get("新しいバージョンのアプリがあります");
        // The sprite name is the same on every platform, since the property returns a constant.
        sprite.spriteName = this.spriteName__;
        goButtonStore.SetActive(true);

        UIEventListener.Get(goButtonStore).onClick = this.OnClickOpenStore;
    }

    /// <summary>
    /// OnClickOpenStore.
    /// </summary>
    /// <param name="go">Go.</param>
    public void OnClickOpenStore(GameObject go)
    {
        //クリック音
        AudioPlayer.PlaySingleSE("Select");

        Util.OpenStoreURL();
    }
}
