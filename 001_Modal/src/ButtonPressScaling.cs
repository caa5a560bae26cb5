/*
 * Shrinks a button while it is pressed and grows it back on release, and can also set up the
 * Button's color tint. Pointer down and pointer up only set the direction flag. A single coroutine
 * moves elapsedSeconds toward duration or back toward zero and scales between normalScale and
 * pressedScale, so a release in the middle of a press reverses from the current scale.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(UnityEngine.UI.Button))]
public class ButtonPressScaling : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Vector3 normalScale = new Vector3(1.0f, 1.0f, 1.0f);
    public Vector3 pressedScale = new Vector3(0.95f, 0.95f, 0.95f);
    UnityEngine.UI.Button button;
    public float duration = 0.2f;
    public bool colorChange = true;


    public Color normalColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public Color highlightedColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public Color pressedColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
    public Color disabledColor = new Color(0.25f, 0.25f, 0.25f, 1.0f);

    /// <summary>
    /// Progress in seconds, clamped to 0..duration; with duration 0.2, a value of 0.1 gives ratio
    /// 0.5 and scale 0.975.
    /// </summary>
    private float elapsedSeconds;

    private bool isReversed;
    private bool isPlaying;

    private void Awake()
    {
        button = GetComponent<UnityEngine.UI.Button>();
        // The tint fades over the same duration as the scale animation.
        if(colorChange)
        {
            button.transition = Selectable.Transition.ColorTint;
            ColorBlock cb = button.colors;
            cb.colorMultiplier = 1f;
            cb.fadeDuration = duration;
            cb.normalColor = normalColor;
            cb.highlightedColor = highlightedColor;
            cb.pressedColor = pressedColor;
            cb.disabledColor = disabledColor;
            button.colors = cb;
        }
        else
        {
            button.transition = Selectable.Transition.None;
        }
    }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        ActivePressedAnimation();
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        ActiveReleasedAnimation();
    }

    private void ActivePressedAnimation()
    {
        isReversed = false;
        // isPlaying keeps a second coroutine from starting; the running one picks up the new
        // direction on its next step.
        if(!isPlaying){
            StartCoroutine(OnUpdate());
        }
    }

    private void ActiveReleasedAnimation()
    {
        isReversed = true;
        if (!isPlaying) {
            StartCoroutine(OnUpdate());
        }
    }

    private IEnumerator OnUpdate()
    {
        isPlaying = true;
        do {
            // Unscaled time keeps the animation running even while Time.timeScale is zero.
            elapsedSeconds += (isReversed ? -1.0f : 1.0f) * Time.unscaledDeltaTime;
            elapsedSeconds = Mathf.Clamp(elapsedSeconds, 0.0f, duration);
            transform.localScale = Easing.Apply(normalScale, pressedScale, elapsedSeconds / duration, Easing.Type.Linear);
            yield return null;
        } while (0.0f < elapsedSeconds && elapsedSeconds < duration);
        isPlaying = false;
    }
}
