/*
 * Its Yes button publishes Calc to the verification modal, so confirming on the under-age screen
 * continues to the arithmetic check.
 */
using UnityEngine;
using UnityEngine.UI;
using Kuchen;
using Modal;

public class AgeVerificationUnderAge : MonoBehaviour
{
	public Button buttonYes;
	// Use this for initialization
	void Awake ()
	{
		this.buttonYes.onClick.AddListener (this.OnClickVerifyYes);
	}

	void OnClickVerifyYes ()
	{
		this.Publish<ModalItemAgeVerification.VerifyType> ("Item.ModalItemAgeVerification",
		                                                  ModalItemAgeVerification.VerifyType.Calc);
	}

}
