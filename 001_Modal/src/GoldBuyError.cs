/*
 * Error dialog that sets its failure text on Awake and plays an Error sound when closed.
 */
using UnityEngine;

public class GoldBuyError : DialogBase
{
	protected override void Awake()
	{
		UILabel uiLabel1 = this.transform.FindChild("staring1_1").GetComponent<UILabel>();
		uiLabel1.text = L10n.Get("購入に失敗しました。\n\n通信環境のよいところで\n再度お試しください。");
	}

	public override void Close(GameObject go)
	{
		this.SEPlay("Error");
		base.Close(go);
	}
}
