// Stand-in for NGUI's UIGrid: lays out the active children of its transform in fixed-size cells.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A grid. <see cref="Reposition"/> places the active children (in sibling order) in cells of
/// <see cref="cellWidth"/> x <see cref="cellHeight"/>: the first at the grid's origin, then rightwards, starting a
/// new row after <see cref="maxPerLine"/> cells (0 = one row). It repositions on Start and on the next Update after
/// <see cref="repositionNow"/> is set. <see cref="GetChildList"/> gives the active children in order;
/// <see cref="RemoveChild"/> unparents a child and lays out the rest.
/// </summary>
public class UIGrid : MonoBehaviour
{
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    [NonSerialized] bool mReposition;

    public bool repositionNow
    {
        get { return mReposition; }
        set { mReposition = value; }
    }

    public List<Transform> GetChildList()
    {
        List<Transform> result = new List<Transform>();
        Transform t = transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                result.Add(child);
            }
        }
        return result;
    }

    public bool RemoveChild(Transform t)
    {
        if (t == null || t.parent != transform)
        {
            return false;
        }
        t.SetParent(null);
        Reposition();
        return true;
    }

    public virtual void Reposition()
    {
        mReposition = false;
        List<Transform> children = GetChildList();
        for (int i = 0; i < children.Count; i++)
        {
            int col = maxPerLine > 0 ? i % maxPerLine : i;
            int row = maxPerLine > 0 ? i / maxPerLine : 0;
            Transform child = children[i];
            child.localPosition = new Vector3(col * cellWidth, -row * cellHeight, child.localPosition.z);
        }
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
