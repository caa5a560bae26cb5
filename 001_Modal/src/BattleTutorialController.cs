using UnityEngine;

/// <summary>
/// The battle tutorial of the session scene; while its object is active the back key does not quit.
/// </summary>
public class BattleTutorialController : MonoBehaviour
{
}
