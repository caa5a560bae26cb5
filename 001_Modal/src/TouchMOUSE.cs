using UnityEngine;

public class TouchMOUSE : ITouch {
}
