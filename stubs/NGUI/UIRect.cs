// Stand-in for NGUI's UIRect: the base of widgets and panels, with the four side anchors that pin a rectangle to a target.
using System;
using UnityEngine;

/// <summary>
/// A rectangle of the UI (a widget or a panel). Each side can be anchored to a target: the side sits at
/// <c>relative</c> (0 = the target's left/bottom, 1 = its right/top) of the target's rectangle plus <c>absolute</c>
/// pixels. Anchors apply on Start, then in Update or OnEnable as <see cref="updateAnchors"/> says, and on <see cref="UpdateAnchors"/>.
/// Positions are world positions; the engine's transforms carry no scale into positions.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
    /// <summary>One side's anchor: target, relative point of the target and pixel offset.</summary>
    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint(float relative)
        {
            this.relative = relative;
        }

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }
    }

    /// <summary>When the anchors are applied on their own.</summary>
    public enum AnchorUpdate
    {
        OnEnable,
        OnUpdate,
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    public abstract float alpha { get; set; }

    public bool isAnchored
    {
        get
        {
            return leftAnchor.target != null || rightAnchor.target != null
                || bottomAnchor.target != null || topAnchor.target != null;
        }
    }

    public abstract Rect worldRect { get; }

    protected abstract void ApplyWorldRect(float left, float bottom, float right, float top);

    public void SetAnchor(GameObject go)
    {
        SetAnchor(go != null ? go.transform : null);
    }

    public void SetAnchor(Transform t)
    {
        SetAnchors(t, 0f, 0f, 1f, 1f, 0, 0, 0, 0);
    }

    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        SetAnchors(go != null ? go.transform : null, 0f, 0f, 1f, 1f, left, bottom, right, top);
    }

    public void SetAnchor(GameObject go, float left, float bottom, float right, float top)
    {
        SetAnchors(go != null ? go.transform : null, left, bottom, right, top, 0, 0, 0, 0);
    }

    void SetAnchors(Transform t, float rl, float rb, float rr, float rt, int al, int ab, int ar, int at)
    {
        leftAnchor = new AnchorPoint(rl) { target = t, absolute = al };
        bottomAnchor = new AnchorPoint(rb) { target = t, absolute = ab };
        rightAnchor = new AnchorPoint(rr) { target = t, absolute = ar };
        topAnchor = new AnchorPoint(rt) { target = t, absolute = at };
        UpdateAnchors();
    }

    public void UpdateAnchors()
    {
        if (!isAnchored)
        {
            return;
        }
        Rect own = worldRect;
        float left = Side(leftAnchor, true, own.xMin);
        float right = Side(rightAnchor, true, own.xMax);
        float bottom = Side(bottomAnchor, false, own.yMin);
        float top = Side(topAnchor, false, own.yMax);
        ApplyWorldRect(left, bottom, right, top);
    }

    static float Side(AnchorPoint a, bool horizontal, float current)
    {
        if (a.target == null)
        {
            return current;
        }
        Rect r = TargetRect(a.target);
        float min = horizontal ? r.xMin : r.yMin;
        float max = horizontal ? r.xMax : r.yMax;
        return min + (max - min) * a.relative + a.absolute;
    }

    static Rect TargetRect(Transform t)
    {
        UIRect rect = t.GetComponent<UIRect>();
        if (rect != null)
        {
            return rect.worldRect;
        }
        Vector3 p = t.position;
        return new Rect(p.x, p.y, 0f, 0f);
    }

    void OnEnable()
    {
        if (updateAnchors == AnchorUpdate.OnEnable)
        {
            UpdateAnchors();
        }
    }

    void Start()
    {
        UpdateAnchors();
    }

    void Update()
    {
        if (updateAnchors == AnchorUpdate.OnUpdate)
        {
            UpdateAnchors();
        }
    }
}
