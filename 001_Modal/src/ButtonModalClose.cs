using UnityEngine;

/// <summary>
/// Publishes Modal.Close through ButtonBase on click, with no payload.
/// </summary>
public class ButtonModalClose : ButtonBase {
    protected override string onClickTopic {
        get { return "Modal.Close"; }
	}
}
