using Kuchen;
using UnityEngine;
using UnityEngine.UI;

namespace Modal{
	/// <summary>
	/// Shows the message of "Error.WithMessage" in the error modal, over the normal modal stack.
	/// isRunning is true while the modal is open; its close button publishes "Modal.ErrorCloseEnd".
	/// </summary>
	public class ErrorModalController : MonoBehaviour {
		private const string modalName = "ModalInformationForError";
		private static GameObject modal;
		public static bool isRunning { get { return modal != null; } }

		private void Awake(){
			this.Subscribe<string> ("Error.WithMessage", Open);
		}

		/// <summary>
		/// A second message while the modal is open replaces the text shown.
		/// </summary>
		private void Open(string message){
			if(modal == null){
				modal = Instantiate(Resources.Load<GameObject> ("Prefab/" + modalName));
				modal.name = modalName;
				modal.transform.Find ("ButtonClose").GetComponent<Button> ().onClick.AddListener (Close);
				this.Publish ("Error.ModalOpen", modalName);
			}
			modal.transform.Find ("Message").GetComponent<Text> ().text = message;
		}

		private void Close(){
			Destroy (modal);
			modal = null;
			this.Publish ("Modal.ErrorCloseEnd");
		}
	}
}
