/*
 * Error dialog that shows a fixed localized message and sets clickFinish to return to the Title
 * scene. Its close button is wired to the inherited OnClickClose.
 */
using UnityEngine;
using GalmeNo;
using GalmeNo.Topic;

public class UnrecoverableError : ErrorBase {
    protected override void Awake() {
        var label = transform.Find("Text").GetComponent<UILabel>();
        label.text = L10n.Get("エラーが発生しました\nタイトル画面に戻ります");
        clickFinish = () => {
            SceneLoader.LoadLevel("Title");
        };

        var buttonClose = transform.Find("ButtonClose").gameObject;
        UIEventListener.Get(buttonClose).onClick = OnClickClose;
    }
}
