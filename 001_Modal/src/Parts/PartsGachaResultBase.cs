using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Parts
{
	/// <summary>
	/// A layout of the draw's result: one card (a copy of panelBase) a costume; calls back once
	/// every card is shown.
	/// </summary>
	public class PartsGachaResultBase : MonoBehaviour
	{
		public PartsGachaResultPanel panelBase;

		private List<PartsGachaResultPanel> panels = new List<PartsGachaResultPanel> ();

		public void ViewStart (List<GachaResultData> gachaResult, bool isAnimation, Action completed)
		{
			panelBase.gameObject.SetActive (false);
			foreach (GachaResultData result in gachaResult) {
				PartsGachaResultPanel panel = Instantiate (panelBase, panelBase.transform.parent);
				panel.gameObject.SetActive (true);
				panel.SetParam (result);
				panel.ViewStart (isAnimation);
				panels.Add (panel);
			}
			StartCoroutine (WaitCompleted (completed));
		}

		private IEnumerator WaitCompleted (Action completed)
		{
			yield return new WaitUntil (() => panels.TrueForAll (p => p.isViewCompleted));
			completed ();
		}
	}
}
