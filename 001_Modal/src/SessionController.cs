using UnityEngine;

/// <summary>
/// Where the battle session stands.
/// </summary>
public enum SessionStatus
{
	None,
	InRound,
}

/// <summary>
/// The battle session, on the object "SessionController"; status tells whether a round runs.
/// </summary>
public class SessionController : MonoBehaviour
{
	public SessionStatus status = SessionStatus.None;
}
