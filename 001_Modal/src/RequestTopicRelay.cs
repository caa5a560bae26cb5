using System.Collections;
using System.Collections.Generic;
using Kuchen;
using UnityEngine;

/// <summary>
/// Answers the "Request.&lt;api&gt;" topics that ShopApiController and GachaController publish:
/// sends each through RequestController and publishes the reply as "Respose.&lt;api&gt;" (the name
/// its subscribers use).
/// A failed request's error dialog opens at the root; a Retry there that succeeds publishes the
/// reply.
/// </summary>
public class RequestTopicRelay : MonoBehaviour
{
    private static Api.RequestApi[] apis =
    {
        Api.RequestApi.MasterServer,
        Api.RequestApi.LegalInfo,
        Api.RequestApi.ConsumeCoin,
        Api.RequestApi.ItemBuy,
        Api.RequestApi.MaintenanceStatus,
        Api.RequestApi.GachaInfo,
        Api.RequestApi.GachaDetail,
        Api.RequestApi.GachaExec,
    };

    private void Awake()
    {
        foreach (Api.RequestApi api in apis)
        {
            Api.RequestApi each = api;
            this.Subscribe<Dictionary<string, object>>("Request." + each, param => StartCoroutine(Send(each, param)));
        }
    }

    private IEnumerator Send(Api.RequestApi api, Dictionary<string, object> param)
    {
        RequestController req = RequestController.Create(api, param ?? new Dictionary<string, object>());
        yield return StartCoroutine(req.SendRequest());
        if (!req.error)
        {
            this.Publish("Respose." + api, req.apiResult);
        }
    }
}
