using UnityEngine;

/// <summary>
/// Publishes Modal.CloseAll through ButtonBase on click, with no payload.
/// </summary>
public class ButtonModalCloseAll : ButtonBase {
    protected override string onClickTopic {
        get { return "Modal.CloseAll"; }
	}
}
