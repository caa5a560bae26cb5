/*
 * Watches a scroll view and sets the static scrollEnd flag when a drag ends with the content
 * pulled past its lower limit. UserRegistController reads this flag and clears it.
 */
using UnityEngine;

public class ScrollViewController : MonoBehaviour {
    public static bool scrollEnd;
    private UIPanel uiPanel;
    private UIScrollView scrollView;

    private void Awake() {
        uiPanel = GetComponent<UIPanel>();
        scrollView = GetComponent<UIScrollView>();
        scrollView.onDragFinished = new UIScrollView.OnDragFinished(OnScrollEnd);
    }

    public void OnScrollEnd() {
        Bounds bounds = scrollView.bounds;
        Vector3 offset = uiPanel.CalculateConstrainOffset(bounds.min, bounds.max);
        // A negative y constrain offset means the panel must pull the content back, so it was
        // dragged beyond its bottom edge. The 0.1 thresholds ignore near-zero offsets. The flag is
        // only ever set to true here.
        if (offset.y < -0.1f && offset.magnitude > 0.1f) {
            scrollEnd = true;
        }
    }

    static ScrollViewController() {
        scrollEnd = false;
    }
}
