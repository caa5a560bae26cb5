/*
 * Configures and opens the CARWall view. It sets the back-button label and the current user's id
 * as the user key, then app, owner, API and media keys from the CaReward config section. It builds
 * the page address from the owner and Android media ids and calls execute last.
 */
using UnityEngine;

public class CAReward : MonoBehaviour
{
	public static void Show()
	{
		CARWall.setBackButton("戻る");
		CARWall.setUserKey(GameData.acountData.userId.ToString());
		CARWall.setAppKey(Config.Get("CaReward", "publicAppKey"));
		CARWall.setMediaOwnerId(Config.Get("CaReward", "m_ownerID"));
		CARWall.setLoadingMsg("Now loading...");
		CARWall.setApiKey(Config.Get("CaReward", "apiKey_Android"));
		CARWall.setMediaId(Config.Get("CaReward", "mId_Android"));
		string url = string.Format("http://car.mobadme.jp/spg/spnew/{0}/{1}/index.php", Config.Get("CaReward", "m_ownerID"), Config.Get("CaReward", "mId_Android"));
		CARWall.setUrl(url);
		CARWall.setButtonGravity(CARWall.GRAVITY_LEFT);
		CARWall.setBkColor("#ff9519");
		CARWall.execute();
	}

	private static string GetHashSHA1(string userId, string apiKey)
	{
		byte[] bytes = Util.CalculateSHA1(string.Format("{0}{1}", userId, apiKey));
		return Util.BytesToHexString(bytes);
	}
}
