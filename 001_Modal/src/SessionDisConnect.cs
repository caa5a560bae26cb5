using UnityEngine;

/// <summary>
/// Leaves the battle session from a host object of its own.
/// </summary>
public class SessionDisConnect : MonoBehaviour
{
	/// <summary>
	/// Ends the battle: the session goes and the game returns to the menu.
	/// </summary>
	public void EndBattle()
	{
		GameObject session = GameObject.Find("SessionController");
		if (session != null) Destroy(session);
		SceneLoader.LoadLevel("Menu");
	}
}
