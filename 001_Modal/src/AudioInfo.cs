/*
 * Serializable pair of a name and an audio clip.
 */
using UnityEngine;

[System.Serializable]
public class AudioInfo
{
  public string name;
  public AudioClip clip;
  
  // asがnullに等しくないか判定演算子.
  public static bool operator true (AudioInfo r)
  {
    // Paired with operator false, this lets an instance be used directly as an if condition, true
    // when non-null.
    return !(r == null);
  }
  // asがnullに等しいか判定演算子.
  public static bool operator false (AudioInfo r)
  {
    return (r == null);
  }
}
