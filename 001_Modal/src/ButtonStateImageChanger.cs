/*
 * Swaps the button's Image between two sprites. The On state also turns off the Image's raycast
 * target and the Button, so the button can't be clicked. Awake applies defaultState.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
[RequireComponent(typeof(Image))]
public class ButtonStateImageChanger : MonoBehaviour {
	public enum State{
		On,
		Off
	}

	public Sprite imageOn;
	public Sprite imageOff;
	public State defaultState = State.Off;

	private Button button;
	private Image image;

	void Awake () {
		button = GetComponent<Button>();
		image = GetComponent<Image>();
		StateChange(defaultState);
	}


	public void StateChange(State state){
		switch(state) {
		case State.On:
			image.sprite = imageOn;
			image.raycastTarget = false;
			button.enabled = false;
			break;
		case State.Off:
			image.sprite = imageOff;
			image.raycastTarget = true;
			button.enabled = true;
			break;
		}
	}
}
