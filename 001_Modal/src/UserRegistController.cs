/*
 * Runs first-time registration. It first fetches the localized terms from the server and shows
 * them in the Kiyaku panel. The agree button stays hidden until ScrollViewController reports that
 * the terms were scrolled to the end. Agreeing switches to the Regist panel for name entry. A
 * submitted name is trimmed and checked by the NgWord API. If accepted, it is handed to the
 * UserRegist/Confirm dialog through its inputName field. isInitialize holds Update back until the
 * terms are shown. isRegist blocks overlapping submissions.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UserRegistController : MonoBehaviour
{
    public GameObject panelMain;
    public GameObject Kiyaku;
    public GameObject Regist;
    private GameObject Agree;
    private GameObject nonAgree;
    private GameObject ngWordAlert;
    private bool isRegist;
    private bool isInitialize;
    private bool isAgree;
    private string terms;

    private void Awake()
    {
        // The flag is static and keeps its value across scenes, so it is reset here so that an
        // earlier scroll cannot unlock agreement.
        ScrollViewController.scrollEnd = false;
        if (GamePlayerPrefs.KeyExists(GamePlayerPrefs.PlayerId))
        {
            GamePlayerPrefs.Delete(GamePlayerPrefs.PlayerId);
        }
        StartCoroutine("LanguageSelectCheck");
    }

    private IEnumerator LanguageSelectCheck()
    {
        // If a scene load is in progress, this waits a single frame. It does not loop until the
        // load ends.
        if (SceneLoader.isLoading)
        {
            yield return null;
        }
        RequestController req = RequestController.Create(Api.RequestApi.LocalizeTerms);
        req.errorDialogParent = GameObject.Find("UI Root");
        yield return StartCoroutine(req.SendRequest());
        if (req.error)
        {
            SceneLoader.LoadLevel("Title");
            yield break;
        }
        // Initialize runs only after the terms text is available, one frame later.
        terms = req.apiResult["terms"].ToString();
        yield return null;
        Initialize();
    }

    private void Initialize()
    {
        Regist.SetActive(false);
        UILabel labelTitle = Kiyaku.transform.FindChild("BG/2D Sprite/ScrollView/LabelTitle").GetComponent<UILabel>();
        UILabel labelBody = Kiyaku.transform.FindChild("BG/2D Sprite/ScrollView/LabelBody").GetComponent<UILabel>();
        labelTitle.text = L10n.Get("利用規約");
        labelBody.text = terms;
        UILabel inputLabel = Regist.transform.FindChild("BG/2D Sprite/InputName/Label").GetComponent<UILabel>();
        UILabel noteLabel = Regist.transform.FindChild("BG/Label").GetComponent<UILabel>();
        inputLabel.text = L10n.Get("全角最大１０文字まで");
        noteLabel.text = L10n.Get("※なまえはあとからでも変えられるゾ");

        // A stored setting of 0 mutes that channel, and any other value leaves it audible.
        AudioPlayer.muteBGM = GameData.soundSetting == 0;
        AudioPlayer.muteSE = GameData.seSetting == 0;
        AudioPlayer.muteVOICE = GameData.voiceSetting == 0;
        AudioPlayer.PlayBGM("Menu");

        GameObject ralbenorSprite = GameObject.Find("UI Root/Camera/Anchor/PanelMain/Sprite").gameObject;
        ralbenorSprite.SetActive(false);
        // The sprite is shown only when no ralbenorId is stored, which is the same condition
        // OnClickRalbenorLoginButton checks before opening the takeover dialog.
        if (GameData.ralbenorId == string.Empty)
        {
            ralbenorSprite.SetActive(true);
        }
        panelMain.SetActive(true);
        Kiyaku.SetActive(true);

        UIWidget widget = labelBody.GetComponent<UIWidget>();
        // The collider is sized to the text once, then auto-resize is turned off so the manual
        // height below is kept. If the text is shorter than the clip height w, the collider grows
        // to w and is centered at -w/2 so it extends down from the top. For example, a clip height
        // of 600 and a text height of 400 give size.y 600 and center.y -300, so the whole visible
        // area accepts drags.
        widget.ResizeCollider();
        widget.autoResizeBoxCollider = false;
        BoxCollider collider = labelBody.GetComponent<BoxCollider>();
        Vector4 clipRegion = Kiyaku.transform.FindChild("BG/2D Sprite/ScrollView").GetComponent<UIPanel>().baseClipRegion;
        if (clipRegion.w > collider.size.y)
        {
            collider.center = new Vector3(collider.center.x, clipRegion.w / 2f * -1f, collider.center.z);
            collider.size = new Vector3(collider.size.x, clipRegion.w, collider.size.z);
        }

        Agree = Kiyaku.transform.FindChild("BG/ButtonAgree").gameObject;
        nonAgree = Kiyaku.transform.FindChild("BG/ButtonNonAgree").gameObject;
        // Agreement starts locked. Update swaps the buttons once scrollEnd is seen.
        Agree.SetActive(false);
        nonAgree.SetActive(true);
        isInitialize = true;
    }

    private void Update()
    {
        if (isAgree)
        {
            return;
        }
        if (!isInitialize)
        {
            return;
        }
        if (ScrollViewController.scrollEnd)
        {
            nonAgree.SetActive(false);
            Agree.SetActive(true);
            // isAgree makes the swap happen once and stops further polling.
            isAgree = true;
        }
    }

    /// <summary>
    /// OnClickBack reuses this method. GameObject.Find returns only active objects, so the alert is
    /// looked up while it is still active, cached, and then hidden.
    /// </summary>
    public void OnClickAgree()
    {
        Kiyaku.SetActive(false);
        Regist.SetActive(true);
        AudioPlayer.PlaySingleSE("Select");
        if (ngWordAlert == null)
        {
            ngWordAlert = GameObject.Find("NgWordAlert");
        }
        if (ngWordAlert)
        {
            ngWordAlert.SetActive(false);
        }
    }

    public void OnSubmitRegist()
    {
        if (isRegist)
        {
            return;
        }
        // isRegist stays true while the NgWord check runs. It is cleared on an empty name, on a
        // rejected word, or after the confirm dialog opens. Any other error changes the scene.
        isRegist = true;
        GameObject inputObject = GameObject.Find("InputName");
        string name = inputObject.GetComponent<UIInput>().value;
        name = Util.Trim(name);
        if (name.Length > 0)
        {
            AudioPlayer.PlaySingleSE("Select");
            StartCoroutine("Load", name);
        }
        else
        {
            AudioPlayer.PlaySingleSE("Error");
            // A name that is empty after trimming shows the alert and allows another try.
            ngWordAlert.GetComponent<UILabel>().text = L10n.Get("※なまえがはいってないゾ！");
            ngWordAlert.SetActive(true);
            isRegist = false;
        }
    }

    public void OnClickBack()
    {
        // Returns to the name-entry state, with the Regist panel shown and the alert hidden.
        OnClickAgree();
    }

    public void OnClickRalbenorLoginButton()
    {
        GameObject panel = GameObject.Find("PanelMain");
        if (GameData.ralbenorId == string.Empty)
        {
            DialogController.Open(panel, "Option/RalbenorTakeOver", false);
        }
    }

    private IEnumerator Load(string inputName)
    {
        Dictionary<string, string> dataSet = new Dictionary<string, string>();
        dataSet["word"] = inputName;
        RequestController req = RequestController.Create(Api.RequestApi.NgWord, dataSet);
        // The automatic error dialog is turned off so that a rejected word can be shown inline.
        // Other API failures go to Title below.
        req.openErrorDialogApi = false;
        req.errorDialogParent = GameObject.Find("PanelMain");
        yield return StartCoroutine(req.SendRequest());
        if (req.error)
        {
            if (req.errorType == RequestError.Type.ApiFailed && req.apiFailedCode == Api.FailedCode.NgWordReject)
            {
                if (ngWordAlert)
                {
                    ngWordAlert.GetComponent<UILabel>().text = L10n.Get("※そのなまえはつかえないゾ！");
                    ngWordAlert.SetActive(true);
                }
                isRegist = false;
                yield break;
            }
            SceneLoader.LoadLevel("Title");
            yield break;
        }
        if (ngWordAlert)
        {
            ngWordAlert.SetActive(false);
        }
        // Registration continues in the confirm dialog, which receives the checked name.
        OpenConfirm(inputName);
        isRegist = false;
    }

    private void OpenConfirm(string inputName)
    {
        GameObject panel = GameObject.Find("PanelMain");
        GameObject dialog = DialogController.Open(panel, "UserRegist/Confirm", false);
        UserRegistConfirm confirm = dialog.transform.FindChild(DialogBase.childName).GetComponent<UserRegistConfirm>();
        // The name is set after Open returns, which is why UserRegistConfirm.Update has to poll
        // for it.
        confirm.inputName = inputName;
    }
}
