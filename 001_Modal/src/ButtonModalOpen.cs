/*
 * Button that opens a modal: on click it publishes Modal.Open with the name of the chosen Modal
 * member as a string, such as "ModalGachaDetail", rather than its number.
 */
using Kuchen;
using UnityEngine;
using UnityEngine.UI;

public class ButtonModalOpen : ButtonBase {
	// 指定したModalを開きます。

    public Modal modal;

    protected override string onClickTopic {
        get { return "Modal.Open"; }
    }

	protected override void OnClick() {
        this.Publish(onClickTopic, modal.ToString());
	}

    /// <summary>
    /// Unity stores the Inspector choice as the number, so changing a value breaks buttons already
    /// set up, while renaming a member changes the published string.
    /// </summary>
    public enum Modal {
		None = 0,

		// Gacha 100
		ModalGachaDetail = 101,
        ModalGachaConfirmCoin = 111,
        ModalGachaConfirmMedal = 121,
        ModalGachaAni       = 131,
        ModalGachaResult    = 141,
        ModalGachaResultDetail = 142,
        ModalGachaDataUpdate = 150,

		// Item 200
		ModalItemBuyConfirm = 202,
		ModalItemBuyComplete = 203,
		ModalItemBuyError = 204,
		ModalItemShortage = 205,
		ModalItemShopCoin = 211,
		ModalItemShopMedal = 212,
		ModalItemShopBag = 213,
        ModalItemAgeVerification = 221,
        ModalItemLegal = 222,

        // System 900
        ModalInformation  = 901,
        ModalInformationForError  = 902,
    }
}
