using UnityEngine;

/// <summary>
/// The age check before a coin pack is bought: a sum to work out, as the item shop's age check asks.
/// A player who has answered it once, or has bought coins before, goes on to the purchase at once.
/// </summary>
public class AgeVerification : DialogBase
{
	public int num;
	public bool isMutated;

	/// <summary>
	/// The same mark the item shop's age check keeps.
	/// </summary>
	private const string AgeVerifyCulc = "AgeVerifyCulc";
	private int answer;

	protected override void Awake()
	{
		UIEventListener.Get(this.transform.Find("ButtonClose").gameObject).onClick = this.Close;
		UIEventListener.Get(this.transform.Find("ButtonAnswer").gameObject).onClick = this.OnClickAnswer;
		this.NewQuestion();
	}

	protected override void Start()
	{
		if(GameData.userData.GetInt(Api.Key.CoinPurchase) > 0) GamePlayerPrefs.Save(AgeVerifyCulc, "1");
		if(GamePlayerPrefs.Get(AgeVerifyCulc) == "1") this.OpenConfirm();
	}

	private void NewQuestion()
	{
		int num1 = Random.Range(12, 100);
		int num2 = Random.Range(2, 10);
		int num3 = Random.Range(1, num1 * num2);
		this.answer = num1 * num2 - num3;
		this.transform.Find("Question").GetComponent<UILabel>().text = string.Format("{0} × {1} - {2} = ?", num1, num2, num3);
		this.transform.Find("Answer").GetComponent<UIInput>().value = string.Empty;
	}

	private void OnClickAnswer(GameObject go)
	{
		int value;
		if(int.TryParse(this.transform.Find("Answer").GetComponent<UIInput>().value, out value) && value == this.answer)
		{
			GamePlayerPrefs.Save(AgeVerifyCulc, "1");
			this.OpenConfirm();
			return;
		}
		this.transform.Find("Error").gameObject.SetActive(true);
		this.NewQuestion();
	}

	/// <summary>
	/// Opens the purchase of the pack where this dialog was opened, and closes this one.
	/// </summary>
	private void OpenConfirm()
	{
		GameObject dialog = DialogController.Open(this.transform.parent.parent.gameObject, "Gold/GoldBuyConfirm", false);
		if(this.isMutated) Util.ChangeLayersRecursively(dialog.transform, "NGUIPanel");
		GoldBuyConfirm confirm = dialog.transform.Find(DialogBase.childName).GetComponent<GoldBuyConfirm>();
		confirm.recordId = this.num;
		confirm.isMutated = this.isMutated;
		confirm.Display();
		this.Close(this.gameObject);
	}
}
