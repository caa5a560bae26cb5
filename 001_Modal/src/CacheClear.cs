/*
 * Confirmation dialog for clearing the asset disk cache. Awake fills its two labels with localized
 * text. Confirming wipes the cache and loads the Title scene, while Close passes through to the
 * base Close.
 */
using UnityEngine;
using GalmeNo;

public class CacheClear : DialogBase {

    /// <summary>
    /// Set by whichever of Close or OnClickCacheClear runs first and never reset, so every later
    /// call to either returns at once.
    /// </summary>
    private bool isTrigger; // ダブルタップ対策

    protected override void Awake()
    {
        UILabel label  = transform.Find("BG/Label" ).GetComponent<UILabel>();
        UILabel label2 = transform.Find("BG/Label2").GetComponent<UILabel>();

        label.text  = L10n.Get("キャッシュをクリアすると\n新しくファイルをダウンロードします。 \nファイルがこわれた場合にお試しください。 \n\nキャッシュクリアしますか？");
        label2.text = L10n.Get("※キャッシュクリアでセーブデータはさくじょされません。\n※\"はい\"を押すと、タイトル画面に戻りダウンロードを開始します。\n※大容量の通信が発生しますので、Wi-Fiを使うことをおすすめします。");
    }

    public override void Close(GameObject go)
    {
        if (isTrigger)
        {
            return;
        }
        isTrigger = true;
        base.Close(go);
    }

    public void OnClickCacheClear()
    {
        if (isTrigger)
        {
            return;
        }
        isTrigger = true;
        AssetLoader.ClearDiskCache();
        SceneLoader.LoadLevel("Title");
        return;
    }
}
