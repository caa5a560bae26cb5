using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// How a request failed: no usable reply (Http), or a reply with a failure code (ApiFailed).
/// </summary>
public class RequestError
{
    public enum Type
    {
        None,
        Http,
        ApiFailed,
    }
}

/// <summary>
/// One request to the game's server, on its own "RequestController" object that lives while the
/// request runs. The parameters go as a JSON object to the API URL followed by the API's name,
/// with the player's id in the "Player-Id" header; the reply is a JSON object whose "code" is 0
/// on success and an ErrorCode otherwise.
/// </summary>
public class RequestController : MonoBehaviour
{
    public const string ErrorDialogPath = "Error/ErrorApiFaild";

    public GameObject errorDialogParent;
    public bool openErrorDialogApi = true;
    public bool openErrorDialogHttp = true;

    public bool error;
    public RequestError.Type errorType;
    public Api.FailedCode apiFailedCode;
    public Dictionary<string, object> apiResult;

    private Api.RequestApi api;
    private Dictionary<string, object> parameters;
    private GameObject errorDialog;
    private bool retry;

    public static RequestController Create(Api.RequestApi api, Dictionary<string, string> parameters = null)
    {
        var values = new Dictionary<string, object>();
        if (parameters != null)
        {
            values = parameters.ToDictionary(p => p.Key, p => (object)p.Value);
        }
        return Create(api, values);
    }

    public static RequestController Create(Api.RequestApi api, Dictionary<string, object> parameters)
    {
        RequestController req = new GameObject("RequestController").AddComponent<RequestController>();
        req.api = api;
        req.parameters = parameters;
        return req;
    }

    /// <summary>
    /// Sends without waiting for the reply or showing any error.
    /// </summary>
    public static void SendOnly(Api.RequestApi api, Dictionary<string, string> parameters)
    {
        RequestController req = Create(api, parameters);
        req.openErrorDialogApi = false;
        req.openErrorDialogHttp = false;
        req.StartCoroutine(req.SendRequest());
    }

    /// <summary>
    /// A reply naming the player keeps the id for later requests, and a reply holding master
    /// tables replaces GameData.masterData. A failure opens the error dialog when its kind's flag
    /// is on, and the request waits while it is open: its Retry sends the request again here.
    /// </summary>
    public IEnumerator SendRequest()
    {
        error = false;
        retry = false;
        var headers = new Dictionary<string, string> { { "Content-Type", "application/json" } };
        if (GamePlayerPrefs.KeyExists(GamePlayerPrefs.PlayerId))
        {
            headers["Player-Id"] = GamePlayerPrefs.Get(GamePlayerPrefs.PlayerId);
        }
        byte[] body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(parameters));
        WWW www = new WWW(Config.Get("Url", "Api") + api, body, headers);
        yield return www;

        apiResult = string.IsNullOrEmpty(www.error) ? Conversion.Json.Decode(www.text) as Dictionary<string, object> : null;
        if (apiResult == null || !apiResult.ContainsKey("code"))
        {
            Fail(RequestError.Type.Http, openErrorDialogHttp);
        }
        else if ((long)apiResult["code"] != GalmeNo.API.ErrorCode.Success)
        {
            apiFailedCode = (Api.FailedCode)(long)apiResult["code"];
            Fail(RequestError.Type.ApiFailed, openErrorDialogApi);
        }
        else
        {
            if (apiResult.ContainsKey("player_id"))
            {
                GamePlayerPrefs.Save(GamePlayerPrefs.PlayerId, apiResult["player_id"].ToString());
            }
            if (apiResult.ContainsKey("master"))
            {
                GameData.masterData.Load((Dictionary<string, object>)apiResult["master"]);
            }
        }
        yield return new WaitWhile(() => error && errorDialog != null && !retry);
        if (retry)
        {
            yield return StartCoroutine(SendRequest());
        }
        Destroy(gameObject);
    }

    private void Fail(RequestError.Type type, bool openDialog)
    {
        error = true;
        errorType = type;
        if (openDialog)
        {
            OpenErrorDailog();
        }
    }

    /// <summary>
    /// The dialogs of the failure codes that a retry alone cannot mend.
    /// </summary>
    private static Dictionary<long, string> errorDialogs = new Dictionary<long, string>
    {
        { GalmeNo.API.ErrorCode.AppVersionUp, "Error/VersionUp" },
        { GalmeNo.API.ErrorCode.MasterVersionUp, "Error/MasterVersionUp" },
        { GalmeNo.API.ErrorCode.ServerMaintenacne, "Error/Maintenance" },
    };

    /// <summary>
    /// Opens the error dialog of the failure under errorDialogParent, or at the root without one,
    /// with the failure code and the reply. Its retry sends the request again if SendRequest still
    /// waits on this dialog, else only closes it; after a master update, finishing goes back to
    /// Title.
    /// </summary>
    public void OpenErrorDailog()
    {
        string path;
        if (errorType != RequestError.Type.ApiFailed || !errorDialogs.TryGetValue((long)apiFailedCode, out path))
        {
            path = ErrorDialogPath;
        }
        errorDialog = DialogController.Open(errorDialogParent, path, false);
        ErrorBase errorBase = errorDialog.transform.Find(DialogBase.childName).GetComponent<ErrorBase>();
        errorBase.errorCode = errorType == RequestError.Type.ApiFailed ? ((long)apiFailedCode).ToString() : string.Empty;
        errorBase.apiResult = apiResult;
        errorBase.clickRetry = () => retry = true;
        if (errorBase is MasterVersionUp)
        {
            errorBase.clickFinish = () => SceneLoader.LoadLevel("Title");
        }
        errorBase.View();
    }
}
