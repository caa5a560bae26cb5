/*
 * Shows two legal pages in one WebViewer. Each tab button loads its page and flips both buttons'
 * state images so that only the chosen tab reads On. Start opens the first page, so the modal
 * never opens empty.
 */
using UnityEngine;
using UnityEngine.UI;
using GalmeNo;

namespace Modal
{
	public class ModalItemLegal : ModalBase
	{
		public Button psa;
		public Button asce;
		public WebViewer webviewer;
	
		// Use this for initialization
		protected override void OnAwake ()
		{
			this.psa.onClick.AddListener (this.OpenPSA);
			this.asce.onClick.AddListener (this.OpenASCE);
		}
		
		void Start ()
		{
			this.OpenPSA ();
		}
		
		void OpenPSA ()
		{
			this.webviewer.OpenURL ("legal_funds.php");
			
			this.psa.GetComponent<ButtonStateImageChanger> ().StateChange (ButtonStateImageChanger.State.On);
			this.asce.GetComponent<ButtonStateImageChanger> ().StateChange (ButtonStateImageChanger.State.Off);
		}
		
		void OpenASCE ()
		{
			this.webviewer.OpenURL ("legal_commerce.php");
			
			this.psa.GetComponent<ButtonStateImageChanger> ().StateChange (ButtonStateImageChanger.State.Off);
			this.asce.GetComponent<ButtonStateImageChanger> ().StateChange (ButtonStateImageChanger.State.On);
		}
	}
}
