// Stand-in for the NGUI user interface library: widgets, panels, grids and scroll views as plain
// state holders; nothing is drawn. A tap is the host's part invoking UIEventListener.Get(go).onClick.
using System;
using System.Linq;
using UnityEngine;

public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }
}

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100, height = 100;
    public bool autoResizeBoxCollider;

    /// <summary>Kept between 0 and 1, as NGUI does.</summary>
    public float alpha { get { return color.a; } set { color = new Color(color.r, color.g, color.b, Mathf.Clamp01(value)); } }

    /// <summary>Sizes the object's BoxCollider to the widget.</summary>
    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null) box.size = new Vector3(width, height, box.size.z);
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
    public NGUIText.Alignment alignment;

    /// <summary>Each character one font size wide, each line one font size high.</summary>
    public Vector2 printedSize
    {
        get
        {
            string[] lines = (text ?? "").Split('\n');
            return new Vector2(lines.Max(l => l.Length) * fontSize, lines.Length * fontSize);
        }
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
    public UIAtlas atlas;
}

public class UIPanel : MonoBehaviour
{
    public int depth;
    public float alpha = 1f;
    /// <summary>Centre x, y and size z, w of the visible area.</summary>
    public Vector4 baseClipRegion;
    /// <summary>Moved against the panel's position while its content is dragged.</summary>
    public Vector2 clipOffset;

    /// <summary>The offset that brings the given rectangle back inside the visible area, as NGUI computes it.</summary>
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        float cx = baseClipRegion.x + clipOffset.x, cy = baseClipRegion.y + clipOffset.y;
        return new Vector3(Constrain(min.x, max.x, cx - baseClipRegion.z / 2, cx + baseClipRegion.z / 2),
            Constrain(min.y, max.y, cy - baseClipRegion.w / 2, cy + baseClipRegion.w / 2), 0f);
    }

    static float Constrain(float min, float max, float areaMin, float areaMax)
    {
        float excess = (max - min) - (areaMax - areaMin);
        if (excess > 0) { areaMin -= excess; areaMax += excess; }
        float offset = 0f;
        if (min < areaMin) offset += areaMin - min;
        if (max > areaMax) offset -= max - areaMax;
        return offset;
    }
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public Arrangement arrangement;
    public float cellWidth = 200f, cellHeight = 200f;
    public bool repositionNow;

    /// <summary>Lines the active children up one cell apart.</summary>
    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(i * cellWidth, 0f, 0f) : new Vector3(0f, -i * cellHeight, 0f);
            i++;
        }
    }

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }
}

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragFinished();
    /// <summary>Called by the host's part when a drag of the content ends.</summary>
    public OnDragFinished onDragFinished;

    /// <summary>The widgets' area in the scroll view's own space.</summary>
    public Bounds bounds
    {
        get
        {
            UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
            if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue);
            foreach (UIWidget w in widgets)
            {
                Vector3 p = transform.InverseTransformPoint(w.transform.position);
                min = new Vector3(Math.Min(min.x, p.x - w.width / 2f), Math.Min(min.y, p.y - w.height / 2f));
                max = new Vector3(Math.Max(max.x, p.x + w.width / 2f), Math.Max(max.y, p.y + w.height / 2f));
            }
            return new Bounds((min + max) / 2f, max - min);
        }
    }

    /// <summary>Scrolls back to the start: undoes the scroll (the clip offset and the move that went with it), as NGUI does.</summary>
    public void ResetPosition()
    {
        UIPanel panel = GetComponent<UIPanel>();
        if (panel == null) return;
        transform.localPosition += new Vector3(panel.clipOffset.x, panel.clipOffset.y, 0f);
        panel.clipOffset = Vector2.zero;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public class UIButton : MonoBehaviour
{
    public GameObject tweenTarget;
}

/// <summary>On a tap (the OnClick message) sends functionName to target, or to its own object.</summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;
    void OnClick() { (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver); }
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}

public class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial = new Material();
    public void MarkAsChanged() { }
}

/// <summary>Scales its object from `from` to `to` over `duration` seconds while enabled.</summary>
public class TweenScale : MonoBehaviour
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    public float duration = 1f;
    float elapsed;

    void OnEnable() { elapsed = 0f; }

    void Update()
    {
        elapsed += Time.deltaTime;
        transform.localScale = Vector3.Lerp(from, to, duration > 0f ? elapsed / duration : 1f);
        if (elapsed >= duration) enabled = false;
    }
}
