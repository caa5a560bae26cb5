using System.Collections.Generic;

/// <summary>
/// The texts shown on how a coin purchase ended.
/// </summary>
public static class UtilLanguage
{
	/// <summary>
	/// The store did not complete the purchase; message is the store's reason.
	/// </summary>
	public static string GetTextPurchaseFailed(string message)
	{
		return L10n.Format("購入に失敗しました。\n({0})", message);
	}

	/// <summary>
	/// The purchase was paid but the server did not grant it; code is the failure code.
	/// </summary>
	public static string GetTextPurchaseRequestFailed(string code)
	{
		return L10n.Format("購入の処理に失敗しました。\nお問い合わせください。\n({0})", code);
	}

	public static Dictionary<string, string> GetTextPurchaseSucceed()
	{
		return new Dictionary<string, string>
		{
			{ "title", L10n.Get("購入完了") },
			{ "body", L10n.Get("きんのたまを購入しました。") },
		};
	}
}
