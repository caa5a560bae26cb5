using UnityEngine;

/// <summary>
/// Reads the left mouse button, held or not, at the mouse position.
/// </summary>
public class TouchMOUSE : ITouch {
    bool ITouch.IsTouch(out Vector2 position) {
        position = Input.mousePosition;
        return Input.GetMouseButton(0);
    }
}
