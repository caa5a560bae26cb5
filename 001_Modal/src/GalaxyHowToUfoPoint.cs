/*
 * Help dialog on UFO points. Awake sets the explanation text and the close button, and Start
 * fetches per-UFO point values from the server and writes them into four labels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GalaxyHowToUfoPoint : DialogBase {

    protected override void Awake() {
        var buttonClose = transform.FindChild("BG/ButtonClose").gameObject;
        UIEventListener.Get(buttonClose).onClick = this.OnClickCloseBtn;

        var labelObj = transform.FindChild("BG/InnerResult/Label").GetComponent<UILabel>();
        labelObj.text = L10n.Get("ファイヤーモードに突入するとUFOが出現！\nぶつかってUFOをげきたいしよう！\nレアなUFOが出やすいチャンスタイムもあるよ！");
    }

    protected override void Start() {
        StartCoroutine( "SetUfoPt" );
    }

    private void OnClickCloseBtn(GameObject go) {
        AudioUtil.RandomPlaySingleVoice(AudioUtil.Words.Close);
        Close(this.gameObject);
    }

    private IEnumerator SetUfoPt() {
        var req = RequestController.Create( Api.RequestApi.GalaxyUfoPoints );
        // Any error dialog raised by the request is parented to this dialog.
        req.errorDialogParent = this.gameObject;
        yield return StartCoroutine( req.SendRequest() );

        // On a failed request the game returns to the Title scene and the labels are left unset.
        if ( req.error ) {
            SceneLoader.LoadLevel( "Title" );
            yield break;
        }

        // Expects "ufo_points" keyed by the strings "1" to "4", one for each UFO label; a missing
        // key throws.
        var ufoPoints = ( Dictionary<string, object> ) req.apiResult["ufo_points"];

        var ufo1Num = transform.FindChild("BG/InnerResult/Ufo1/NumBg/Num").GetComponent<UILabel>();
        var ufo2Num = transform.FindChild("BG/InnerResult/Ufo2/NumBg/Num").GetComponent<UILabel>();
        var ufo3Num = transform.FindChild("BG/InnerResult/Ufo3/NumBg/Num").GetComponent<UILabel>();
        var ufo4Num = transform.FindChild("BG/InnerResult/Ufo4/NumBg/Num").GetComponent<UILabel>();

        // The #,0 format groups thousands, so 12345 shows as "12,345pt".
        ufo1Num.text = string.Format("{0:#,0}pt", ufoPoints["1"].ToInt());
        ufo2Num.text = string.Format("{0:#,0}pt", ufoPoints["2"].ToInt());
        ufo3Num.text = string.Format("{0:#,0}pt", ufoPoints["3"].ToInt());
        ufo4Num.text = string.Format("{0:#,0}pt", ufoPoints["4"].ToInt());

        yield break;
    }

}
