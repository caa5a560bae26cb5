/*
 * Shows the background while a modal or error modal is open. An error modal drops the CloseEnd
 * handler, so a normal modal closing beneath it leaves the background shown; ErrorCloseEnd
 * restores the handler.
 */
using Kuchen;
using UnityEngine;

namespace Modal{
	public class ModalBackground : MonoBehaviour {

		[SerializeField]
		private GameObject background;

		private void Awake(){
			this.Subscribe<string> ("Modal.Open", (string modalName)=>{
				background.SetActive (true);
			});
			this.Subscribe ("Modal.CloseEnd", () => {
				background.SetActive (false);
			});

			this.Subscribe<string> ("Error.ModalOpen", (string modalName) => {
				this.Unsubscribe ("Modal.CloseEnd");
				background.SetActive (true);

			});
			this.Subscribe ("Modal.ErrorCloseEnd", () => {
				this.Subscribe ("Modal.CloseEnd", () => {
					background.SetActive (false);
				});
				background.SetActive (false);

			});


		}
	}
}
