/*
 * Poses an arithmetic age check, a product of two numbers minus a third, and compares the typed
 * answer with the stored difference. Success publishes Item.OpenConfirm and failure a CalcError
 * view. A new puzzle is drawn only on first start or after a failure.
 */
using UnityEngine;
using UnityEngine.UI;
using Kuchen;
using Modal;

public class AgeVerificationCalc : MonoBehaviour
{

	private bool isCalcReset = false;
	private int answer = -1;
	public Button buttonAnswer;
	public Text textNum1;
	public Text textNum2;
	public Text textNum3;
	public Text textAnswer;

	void Awake()
	{
		buttonAnswer.onClick.AddListener(this.OnClickAnswer);
		this.isCalcReset = true;
		CalcReset();
	}


	void OnClickAnswer()
	{
		if (this.IsAnswerSucceed()) {
			this.Publish("Item.OpenConfirm");
			
		} else {
			this.AnswerFailed();
		}
		
	}
	
	
	bool IsAnswerSucceed()
	{
		string str = this.textAnswer.text;
		int ansInt = 0;
		if (int.TryParse(str, out ansInt) && this.answer == ansInt) {
			this.Publish("Item.AgeVerifyCulcSucceed");
			return true;
		}
		return false;
	}
	
	
	void AnswerFailed()
	{
		this.isCalcReset = true;
		this.Publish<ModalItemAgeVerification.VerifyType>("Item.ModalItemAgeVerification",
		                                                  ModalItemAgeVerification.VerifyType.CalcError);
	}

	void CalcReset()
	{
		if (!this.isCalcReset)
			return;
		// 12 ≦ num1 ≦ 99
		// [1/num1] * 101 ≦ num2 ≦ 9
		int num1 = Random.Range(12, 100);
		int num2 = Random.Range(Mathf.CeilToInt(101f/num1), 10);
		int przNum = num1 * num2;
		// The product is at least 101, so num3 always has three digits and the answer is 1 to 99.
		// For example, num1 30 and num2 5 give 150, which is under 200, so num3 is drawn from 100
		// to 149, and 120 yields the answer 30.
		int num3 = Random.Range(przNum < 200 ? 100: (przNum - 99), przNum); 
		int num4 = przNum - num3;
		this.answer = num4;
		this.textNum1.text = num1.ToString();
		this.textNum2.text = num2.ToString();
		this.textNum3.text = num3.ToString();
		this.isCalcReset = false;
	}

	void OnEnable()
	{
		CalcReset();				
	}
}
