using UnityEngine;

/// <summary>
/// A dialog that shows one message until its close button is tapped.
/// </summary>
public class DialogCommon : DialogBase
{
	protected override void Awake()
	{
		UIEventListener.Get(this.transform.Find("ButtonClose").gameObject).onClick = this.Close;
	}

	public void Display(string message)
	{
		this.transform.Find("Label").GetComponent<UILabel>().text = message;
	}
}
