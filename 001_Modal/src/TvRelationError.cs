/*
 * Plays the error sound when the error dialog wakes and wires its retry button to leave for the
 * Menu scene.
 */
using UnityEngine;

public class TvRelationError : MonoBehaviour
{
    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        AudioPlayer.PlaySE( "Error" );
        
		// The ButtonRetry child must exist, since .gameObject is read from the result of the
		// lookup.
		GameObject buttonRetry = gameObject.transform.FindChild("ButtonRetry").gameObject;
		UIEventListener.Get(buttonRetry).onClick = OnClickRetry;
    }
    
    /// <summary>
    /// リトライボタンを押したとき
    /// </summary>
    private void OnClickRetry (GameObject go)
    {
        Application.LoadLevel("Menu");
    }
}
