// Stand-in for Unity's Transform (UnityEngine): parent, ordered children and position (= parent's position + local).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>Place of a GameObject in the hierarchy; world position ignores parents' rotation and scale.</summary>
public class Transform : Component, IEnumerable
{
    Transform mParent;
    internal readonly List<Transform> Children = new List<Transform>();

    internal Transform()
    {
    }

    public Transform parent
    {
        get { return mParent; }
        set { SetParent(value, true); }
    }

    public Transform root => mParent is null ? this : mParent.root;
    public int childCount => Children.Count;
    public Vector3 localPosition { get; set; }
    public Vector3 localScale { get; set; } = Vector3.one;
    public Quaternion localRotation { get; set; } = Quaternion.identity;

    public Vector3 position
    {
        get { return mParent is null ? localPosition : mParent.position + localPosition; }
        set { localPosition = mParent is null ? value : value - mParent.position; }
    }

    public Quaternion rotation
    {
        get { return mParent is null ? localRotation : mParent.rotation * localRotation; }
        set { localRotation = mParent is null ? value : Quaternion.Inverse(mParent.rotation) * value; }
    }

    public Vector3 localEulerAngles
    {
        get { return localRotation.eulerAngles; }
        set { localRotation = Quaternion.Euler(value); }
    }

    public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers);

    /// <summary>
    /// Adds only this transform's world position; Unity's TransformPoint also applies the
    /// transform's rotation and scale.
    /// </summary>
    public Vector3 TransformPoint(Vector3 position) => this.position + position;

    public void SetParent(Transform parent) => SetParent(parent, true);

    public void SetParent(Transform parent, bool worldPositionStays)
    {
        if (ReferenceEquals(mParent, parent))
        {
            return;
        }
        if (parent is not null && parent.IsChildOf(this))
        {
            Debug.LogError("Cannot parent " + name + " under itself");
            return;
        }
        Vector3 worldPosition = position;
        Quaternion worldRotation = rotation;
        mParent?.Children.Remove(this);
        mParent = parent;
        parent?.Children.Add(this);
        if (worldPositionStays)
        {
            position = worldPosition;
            rotation = worldRotation;
        }
        EngineHost.SyncTree(gameObject);
    }

    // Used while cloning: attach without messages.
    internal void AttachChild(Transform child)
    {
        child.mParent = this;
        Children.Add(child);
    }

    public Transform GetChild(int index) => Children[index];

    public int GetSiblingIndex() => mParent is null ? EngineHost.LiveRoots().IndexOf(gameObject) : mParent.Children.IndexOf(this);

    public bool IsChildOf(Transform parent) => ReferenceEquals(this, parent) || mParent is not null && mParent.IsChildOf(parent);

    // Finds a direct child by name, or a path of names separated by '/'.
    public Transform Find(string n)
    {
        Transform current = this;
        foreach (string part in n.Split('/'))
        {
            current = current?.Children.Find(c => c.name == part);
        }
        return current;
    }

    public IEnumerator GetEnumerator() => Children.ToArray().GetEnumerator();
}
