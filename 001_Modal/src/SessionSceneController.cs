using UnityEngine;

/// <summary>
/// The battle session scene's controller, on the object "SessionSceneController".
/// </summary>
public class SessionSceneController : MonoBehaviour
{
	/// <summary>
	/// The label for the player's coins.
	/// </summary>
	public UILabel coinLabel;

	/// <summary>
	/// Shows the coins the user data holds now.
	/// </summary>
	public void UserInfoUpdate()
	{
		if (coinLabel != null) coinLabel.text = GameData.userData.GetCoinFull().ToString();
	}

	/// <summary>
	/// The back button: leaves the session for the menu.
	/// </summary>
	public void pushBackBtn()
	{
		SceneLoader.LoadLevel("Menu");
	}
}
