/*
 * At Awake, replaces the Text's authored content with L10n.Get of that content.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextConversionToL10n : MonoBehaviour {
	void Awake () {
		Text text = GetComponent<Text> ();
		text.text = L10n.Get(text.text);
	}
}
