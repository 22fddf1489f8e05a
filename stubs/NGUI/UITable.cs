// Stand-in for NGUI's UITable: lays out the active children in rows of columns sized to their widgets.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A table. <see cref="Reposition"/> places the active children (sibling order) in rows of
/// <see cref="columns"/> cells (0 = one row), top to bottom; each column is as wide and each row as tall as its
/// largest child, a child's size being the bounds of the active widgets in it, plus <see cref="padding"/> on
/// each side. It repositions on Start and on the next Update after <see cref="repositionNow"/> is set.
/// </summary>
public class UITable : MonoBehaviour
{
    public int columns = 0;
    public Vector2 padding = Vector2.zero;
    [NonSerialized] bool mReposition;

    public bool repositionNow
    {
        get { return mReposition; }
        set { mReposition = value; }
    }

    public List<Transform> GetChildList()
    {
        List<Transform> result = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                result.Add(child);
            }
        }
        return result;
    }

    public virtual void Reposition()
    {
        mReposition = false;
        List<Transform> children = GetChildList();
        int count = children.Count;
        int cols = columns > 0 ? columns : Math.Max(1, count);
        Rect[] bounds = new Rect[count];
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[(count + cols - 1) / cols];
        for (int i = 0; i < count; i++)
        {
            bounds[i] = Bounds(children[i]);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], bounds[i].width + padding.x * 2f);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], bounds[i].height + padding.y * 2f);
        }
        float y = 0f;
        for (int row = 0; row < rowHeight.Length; row++)
        {
            float x = 0f;
            for (int col = 0; col < cols && row * cols + col < count; col++)
            {
                int i = row * cols + col;
                Transform child = children[i];
                // Puts the child's bounds' top-left corner at the cell's padded top-left corner.
                child.localPosition = new Vector3(x + padding.x - bounds[i].xMin, -y - padding.y - bounds[i].yMax,
                    child.localPosition.z);
                x += colWidth[col];
            }
            y += rowHeight[row];
        }
    }

    static Rect Bounds(Transform child)
    {
        Vector3 origin = child.position;
        bool any = false;
        float xMin = 0f, yMin = 0f, xMax = 0f, yMax = 0f;
        foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>())
        {
            Rect r = w.worldRect;
            float l = r.xMin - origin.x, b = r.yMin - origin.y, rt = r.xMax - origin.x, t = r.yMax - origin.y;
            xMin = any ? Mathf.Min(xMin, l) : l;
            yMin = any ? Mathf.Min(yMin, b) : b;
            xMax = any ? Mathf.Max(xMax, rt) : rt;
            yMax = any ? Mathf.Max(yMax, t) : t;
            any = true;
        }
        return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
    }

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (mReposition)
        {
            Reposition();
        }
    }
}
