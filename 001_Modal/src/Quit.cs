using System;
using UnityEngine;

/// <summary>
/// The quit dialog that the Menu's back key opens: the yes button quits the application, the no
/// button closes the dialog and calls postClose.
/// </summary>
public class Quit : DialogBase
{
	public Action postClose;

	protected override void Awake()
	{
		UIEventListener.Get(transform.FindChild("BG/ButtonYes").gameObject).onClick = OnClickYes;
		UIEventListener.Get(transform.FindChild("BG/ButtonNo").gameObject).onClick = Close;
	}

	/// <summary>
	/// True while an interstitial shows over the dialog, that is while its IntersBG is active.
	/// </summary>
	public bool isOpenInters()
	{
		Transform intersBG = transform.FindChild("IntersBG");
		return intersBG != null && intersBG.gameObject.activeSelf;
	}

	public override void Close(GameObject go)
	{
		base.Close(go);
		if (postClose != null) postClose();
	}

	public void OnClickYes(GameObject go)
	{
		Application.Quit();
	}
}
