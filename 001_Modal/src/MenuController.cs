using System.Collections;
using UnityEngine;

/// <summary>
/// The Menu scene's controller, on the object "MenuController": the state the menu's dialogs read
/// and the steps they ask of it.
/// </summary>
public class MenuController : MonoBehaviour
{
	/// <summary>
	/// The menu's labels for the player's coins, medals and number of friends.
	/// </summary>
	public UILabel coinLabel;
	public UILabel medalLabel;
	public UILabel friendLabel;

	/// <summary>
	/// True while the coin purchase bonus runs.
	/// </summary>
	public bool isCoinAddition;

	/// <summary>
	/// True while the right-hand panel (friend list and the like) is shown.
	/// </summary>
	public bool menuPanelRight;

	/// <summary>
	/// The ad utility of the menu's interstitial; the back key cancels the interstitial through it.
	/// </summary>
	public AdfurikunUtility adfurikun;

	/// <summary>
	/// The dialog step the menu is at; dialogs set it as they close.
	/// </summary>
	public int dialogStatus;

	/// <summary>
	/// Fills the labels as the menu opens.
	/// </summary>
	void Start()
	{
		StartCoroutine(PreUpdate());
		FriendInfoReload();
	}

	/// <summary>
	/// Shows the coins and medals the user data holds now.
	/// </summary>
	public void UserInfoUpdate()
	{
		if (coinLabel != null) coinLabel.text = GameData.userData.GetCoinFull().ToString();
		if (medalLabel != null) medalLabel.text = GameData.userData.GetMedal().ToString();
	}

	/// <summary>
	/// Takes up the coin bonus state of the user data, then shows the user info.
	/// </summary>
	public IEnumerator PreUpdate()
	{
		object addition;
		isCoinAddition = GameData.userData.additionalStore.TryGetValue("isCoinAddition", out addition) && bool.Parse(addition.ToString());
		UserInfoUpdate();
		yield break;
	}

	/// <summary>
	/// Shows the friends the user data holds now.
	/// </summary>
	public void FriendInfoReload()
	{
		if (friendLabel != null) friendLabel.text = GameData.userData.GetFriendList(Api.Key.Friend).Count.ToString();
	}

	public void SetDialogStatus(int status)
	{
		dialogStatus = status;
	}

	/// <summary>
	/// Back from the right-hand panel to the menu.
	/// </summary>
	public void OnClickToBack()
	{
		menuPanelRight = false;
	}

	/// <summary>
	/// Goes on from the TV relation help to the TV relation scene.
	/// </summary>
	public void OnClickTvRlationDialogCloseAndNext()
	{
		SceneLoader.LoadLevel("TVRelation");
	}
}
