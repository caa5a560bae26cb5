using UnityEngine;
using GameDataEditor;

/// <summary>
/// Holds no members.
/// </summary>
public class GoogleAdMobID
{

}
