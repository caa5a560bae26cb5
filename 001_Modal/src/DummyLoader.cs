/*
 * Loads the Title scene as soon as this component starts.
 */
using UnityEngine;
using GalmeNo;

public class DummyLoader : MonoBehaviour {

	void Start () {
        SceneLoader.LoadLevel("Title");
	}
}
