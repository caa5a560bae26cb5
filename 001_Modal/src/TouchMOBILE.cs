/*
 * Reports a touch with its screen position while the first finger has just begun, is moving or is
 * stationary; with no touch, or an ended or canceled one, it returns false and zero.
 */
using UnityEngine;

public class TouchMOBILE : ITouch {
    bool ITouch.IsTouch(out Vector2 position) {
        if (Input.touchCount > 0) {
            Touch touch = Input.GetTouch(0);
            switch (touch.phase) {
                case TouchPhase.Began:
                case TouchPhase.Moved:
                case TouchPhase.Stationary:
                    position = touch.position;
                    return true;
            }
        }
        position = Vector2.zero;
        return false;
    }
}
