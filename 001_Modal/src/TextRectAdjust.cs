/*
 * At Awake, resizes the Text's RectTransform to its preferred size according to defaultAdjustType.
 * Size sets both axes, Width or Height sets one axis and keeps the other, and None changes
 * nothing. Calling Adjust again refits the rect after the text changes.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextRectAdjust : MonoBehaviour {
	public enum AdjustType{
		None,
		Size,
		Width,
		Height
	}
	public AdjustType defaultAdjustType;

	private Text textAdjust;

	void Awake () {
		textAdjust = GetComponent<Text>();
		Adjust (defaultAdjustType);
	}

	public void Adjust(AdjustType adjustType){
		switch (adjustType) {
		case AdjustType.Size:
			AdjustSize ();
			break;
		case AdjustType.Width:
			AdjustWidth ();
			break;
		case AdjustType.Height:
			AdjustHeight ();
			break;
		}
	}

	/// <summary>
	/// sizeDelta equals the rect's size only when the anchors meet; with stretched anchors it is an
	/// offset from the anchored area.
	/// </summary>
	void AdjustSize(){
		textAdjust.rectTransform.sizeDelta = new Vector2 (textAdjust.preferredWidth, textAdjust.preferredHeight);
	}
	void AdjustWidth(){
		textAdjust.rectTransform.sizeDelta = new Vector2 (textAdjust.preferredWidth, textAdjust.rectTransform.sizeDelta.y);
	}
	void AdjustHeight(){
		textAdjust.rectTransform.sizeDelta = new Vector2 (textAdjust.rectTransform.sizeDelta.x, textAdjust.preferredHeight);
	}
}
