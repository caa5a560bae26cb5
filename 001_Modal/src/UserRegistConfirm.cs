/*
 * Confirms the chosen user name and registers it. The opener sets inputName after the dialog
 * exists, and Update copies it into the LabelInputName label. OK posts the name to the Register
 * API, then calls gameData.ReLogin(true). Update later sees gameData.loginSuccess and loads
 * Tutorial. The registStart flag blocks a second submit, and it also blocks closing the dialog
 * once registration has begun.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UserRegistConfirm : DialogBase
{
    public string inputName;
    private bool setName;
    private bool registStart;
    private bool isLoadLevel;
    private GameData gameData;

    protected override void Awake()
    {
        GameObject buttonClose = gameObject.transform.FindChild("ButtonClose").gameObject;
        UIEventListener.Get(buttonClose).onClick = new UIEventListener.VoidDelegate(this.Close);
        GameObject buttonOk = gameObject.transform.FindChild("ButtonOk").gameObject;
        UIEventListener.Get(buttonOk).onClick = new UIEventListener.VoidDelegate(ConfirmOk);
        gameData = GameObject.Find("GameData").gameObject.GetComponent<GameData>();
        UILabel label = transform.FindChild("BG/2D Sprite/Label").GetComponent<UILabel>();
        label.text = L10n.Get("※なまえを決め直したいときは\n「もどる」を押すんだゾ！");
    }

    protected override void Update()
    {
        // inputName arrives only after Awake, so Update keeps copying it each frame until a
        // non-empty name has been shown. Only then is the OK button accepted.
        if (inputName != null && !setName)
        {
            GameObject labelObject = GameObject.Find("LabelInputName");
            UILabel label = labelObject.GetComponent<UILabel>();
            label.text = inputName;
            if (inputName.Length > 0)
            {
                setName = true;
            }
        }
        // Because loginSuccess stays true, isLoadLevel keeps LoadLevel from being called again on
        // later frames.
        if (isLoadLevel)
        {
            return;
        }
        if (gameData.loginSuccess)
        {
            isLoadLevel = true;
            SceneLoader.LoadLevel("Tutorial");
        }
    }

    public override void Close(GameObject go)
    {
        // registStart is never cleared here, because both outcomes of RegistExec leave this dialog
        // through a scene change.
        if (!registStart)
        {
            AudioUtil.PlayVoice(AudioUtil.Words.ShinchanSayBack);
            base.Close(go);
        }
    }

    public void ConfirmOk(GameObject go)
    {
        if (setName && !registStart)
        {
            registStart = true;
            AudioPlayer.PlaySE("Select");
            StartCoroutine("RegistExec");
        }
    }

    private IEnumerator RegistExec()
    {
        Dictionary<string, string> dataSet = new Dictionary<string, string>();
        dataSet["userName"] = inputName;
        RequestController req = RequestController.Create(Api.RequestApi.Register, dataSet);
        req.errorDialogParent = gameObject;
        yield return StartCoroutine(req.SendRequest());
        // Any request error returns to Title rather than letting the player retry here.
        if (req.error)
        {
            SceneLoader.LoadLevel("Title");
            yield break;
        }
        // The scene change does not happen here. Update loads Tutorial once gameData.loginSuccess
        // becomes true.
        gameData.ReLogin(true);
    }
}
