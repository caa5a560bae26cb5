using UnityEngine;

/// <summary>
/// Base of the NGUI dialogs opened with DialogController. The script sits on the view's child named
/// childName, so the dialog itself is that child's parent.
/// </summary>
public class DialogBase : MonoBehaviour
{
	public static string childName = "DialogChild";

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
	}

	/// <summary>
	/// Closes the dialog; close buttons bind it as a UIEventListener.VoidDelegate.
	/// </summary>
	public virtual void Close(GameObject go)
	{
		Destroy(transform.parent.gameObject);
	}

	public virtual void CloseWindow()
	{
		Destroy(transform.parent.gameObject);
	}

	/// <summary>
	/// Closes this dialog and every dialog it was opened in.
	/// </summary>
	public void CloseAllWindow()
	{
		DialogBase dialog = this;
		while (dialog != null)
		{
			dialog.CloseWindow();
			Transform outside = dialog.transform.parent.parent;
			dialog = outside == null ? null : outside.GetComponentInParent<DialogBase>();
		}
	}

	protected void SEPlay(string seName)
	{
		AudioPlayer.PlaySE(seName);
	}

	protected void VoicePlay(string voiceName)
	{
		AudioPlayer.PlayVoice(voiceName);
	}
}
