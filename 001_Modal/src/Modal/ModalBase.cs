/*
 * Two base classes for modal screens. In Awake, each subscribes so its GameObject is destroyed on
 * "Modal.Close", or on "Modal.CloseByName" when the name matches its GameObject's name, and then
 * calls OnAwake. The second class first publishes false on "Modal.OnClickEscapeKey", which turns
 * off ModalController's back-key handling.
 */
using Kuchen;
using UnityEngine;

namespace Modal{
	public abstract class ModalBase : MonoBehaviour {
		public bool isOpenAnimation = false;

		private void Awake(){
			this.Subscribe ("Modal.Close", Close);
			this.Subscribe<string> ("Modal.CloseByName", (string name) => {
				if(name == gameObject.name){
					Close();
				}
			});
			OnAwake ();
		}

		/// <summary>
		/// Subclasses put setup here; declaring their own Awake would keep the private one above
		/// from running.
		/// </summary>
		protected virtual void OnAwake(){}

		private void Close(){
			Destroy (this.gameObject);
		}
	}
}


namespace Modal{
	public abstract class ModalBaseInvalidEscapeKey : MonoBehaviour {
		public bool isOpenAnimation = false;

		private void Awake(){
			this.Subscribe ("Modal.Close", Close);
			this.Subscribe<string> ("Modal.CloseByName", (string name) => {
				if(name == gameObject.name){
					Close();
				}
			});
			SetAnima ();
			OnAwake ();
		}

		void SetAnima()
		{
			this.Publish ("Modal.OnClickEscapeKey",false);
		}


		protected virtual void OnAwake(){}

		private void Close(){
			Destroy (this.gameObject);
		}
	}
}
