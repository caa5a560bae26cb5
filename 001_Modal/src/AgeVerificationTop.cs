/*
 * Maps the three age buttons onto views of the verification modal: both younger brackets publish
 * UnderAge and the oldest publishes Calc, the arithmetic check.
 */
using UnityEngine;
using UnityEngine.UI;
using Modal;
using Kuchen;

public class AgeVerificationTop : MonoBehaviour
{
	public Button buttonAgeUnder16;
	public Button buttonAgeUnder19;
	public Button buttonAgeOver20;
	
	void Awake()
	{
		// Both under-age buttons share one handler, so they lead to the same screen.
		this.buttonAgeUnder16.onClick.AddListener(this.OnClickAgeUnderAge);
		this.buttonAgeUnder19.onClick.AddListener(this.OnClickAgeUnderAge);
		this.buttonAgeOver20.onClick.AddListener(this.OnClickAgeOverAge);

	}

	void OnClickAgeUnderAge()
	{
		this.Publish<ModalItemAgeVerification.VerifyType>("Item.ModalItemAgeVerification",
		                                                  ModalItemAgeVerification.VerifyType.UnderAge);
	}
	
	void OnClickAgeOverAge()
	{
		this.Publish<ModalItemAgeVerification.VerifyType>("Item.ModalItemAgeVerification",
		                                                  ModalItemAgeVerification.VerifyType.Calc);
	}

}
