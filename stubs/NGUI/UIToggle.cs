// Stand-in for NGUI's UIToggle: a checkbox or tab whose value change runs onChange; toggles of one group are exclusive.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A toggle. Setting <see cref="value"/> to a different value runs <see cref="onChange"/> with
/// <see cref="current"/> set to this toggle. Turning on a toggle with a non-zero <see cref="group"/> turns off
/// the other enabled toggles of that group (each runs its own onChange).
/// </summary>
public class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    static readonly List<UIToggle> list = new List<UIToggle>();

    public int group = 0;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] bool mIsActive;

    static UIToggle()
    {
        EngineHost.Resetting += () =>
        {
            current = null;
            list.Clear();
        };
    }

    public bool value
    {
        get { return mIsActive; }
        set
        {
            if (mIsActive == value)
            {
                return;
            }
            mIsActive = value;
            if (value && group != 0)
            {
                foreach (UIToggle other in list.ToArray())
                {
                    if (other != this && other != null && other.group == group)
                    {
                        other.value = false;
                    }
                }
            }
            UIToggle previous = current;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = previous;
            }
        }
    }

    // A click turns a grouped toggle on and flips a lone one.
    void OnClick()
    {
        value = group != 0 || !value;
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}
