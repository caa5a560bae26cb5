/*
 * Shares a message to the Facebook feed by chaining SDK steps: the message is kept in a static
 * field, then init, login and feed run in turn, with each callback starting the next. Later calls
 * skip the steps that are already done.
 */
using UnityEngine;

public class FacebookPlugin
{
	private static bool isInit = false;
	/// <summary>
	/// Held across the asynchronous init and login callbacks so the feed step can read it; a new
	/// call before the feed runs replaces it.
	/// </summary>
	private static string postMessage = string.Empty;
	
	public static bool FacebookStart (string message)
	{
		PostToWall (message);

		// Returns true once the chain is started, not when the post succeeds.
		return true;
	}

	private static void PostToWall (string message)
	{
		// 外から呼ばれる時に、中で覚えておく
		postMessage = message;

		if (!isInit)
		{
			// 初回はFBの初期化
			CallFBInit ();
		}
		else if (!FB.IsLoggedIn)
		{
			// 初回でなく、ログインしていないのであれば、ログイン処理
			CallFBLogin();
		}
		else
		{
			// ログインしているのであれば一気に投稿
			CallFBFeed ();
		}
	}

	private static void CallFBInit()
	{
		// FBの初期化
		FB.Init(OnInitComplete, null);
	}

	private static void OnInitComplete()
	{
		// 初期化を行いましたというフラグを立てる
		isInit = true;
		
		// ログインチャレンジ
		CallFBLogin();
	}

	private static void CallFBLogin()
	{
		// 権限は以下の権限のものから必要なものだけをセット
		// 例：スクリーンネーム、好きなもの（フレンドの）
		//    ("user_name,user_likes");
		// 詳しくはこちら参照
		// https://developers.facebook.com/docs/facebook-login/permissions/v2.0
		FB.Login("email,publish_actions", LoginCallback);
	}

	private static void LoginCallback(FBResult result)
	{
		// ログインされているのであれば
		if (FB.IsLoggedIn)
		{
			// フィードを呼ぶ
			CallFBFeed ();
		}
	}

	private static void CallFBFeed()
	{
		// 各種パラメータを引数から取得
		string link = "http://runner-game.example/";
		string linkCaption = postMessage; // 説明語
		string mediaSource = "クレヨンしんちゃん 嵐を呼ぶ 炎のカスカベランナー"; // セリフ

		// シェアとして共有を設定
		FB.Feed(string.Empty, link, linkCaption, string.Empty, mediaSource, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, null, Callback);
	}
	


	private static void Callback(FBResult result)
	{
	}

}
