using UnityEngine;

namespace Modal {
	/// <summary>
	/// The draw's animation: the toy box's jump (GachaToyBoxJump2) ends by sending the card out.
	/// </summary>
	public class ModalGachaAni : ModalBase {
		public Animator card;

		public void CardFlyOut() {
			card.SetTrigger("CardFlyOut");
		}
	}
}
