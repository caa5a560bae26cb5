/// <summary>
/// Tells the player how many coins were bought.
/// </summary>
public class GoldBuyComplete : DialogCommon
{
	public void Display(int coinNum)
	{
		this.Display(L10n.Format("きんのたま [ffd800]{0}[-]こを購入しました。", coinNum));
	}
}
