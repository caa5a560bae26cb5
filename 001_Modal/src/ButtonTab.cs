/*
 * Clicking publishes this tab's TabNo on "TabModal" when isModal is set and on "Tab" otherwise, so
 * tabs inside modals use a separate topic.
 */
using Kuchen;
using UnityEngine;

public class ButtonTab : ButtonBase {

	public enum TabNo{
		Tab1,
		Tab2,
		Tab3,
		Tab4,
		Tab5,
		Tab6,
		Tab7,
		Tab8,
		Tab9
	};

	public bool isModal;
	public TabNo tabNo;

	protected override string onClickTopic{
		get{ return isModal ? "TabModal" : "Tab"; }
	}
	protected override void OnClick () {
		this.Publish<TabNo>(onClickTopic, tabNo);
	}


}
