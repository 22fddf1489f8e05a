// Stand-in for NGUI's UIButton: runs its onClick list when it receives the OnClick message while enabled.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A button. The OnClick message (a click, or SendMessage("OnClick") from a test) runs <see cref="onClick"/>
/// with <see cref="current"/> set to this button, unless the component or the button (<see cref="isEnabled"/>)
/// is disabled.
/// </summary>
public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    [SerializeField] bool mIsEnabled = true;

    static UIButton()
    {
        EngineHost.Resetting += () => current = null;
    }

    public virtual bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set { mIsEnabled = value; }
    }

    void OnClick()
    {
        if (!isEnabled || !gameObject.activeInHierarchy)
        {
            return;
        }
        UIButton previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = previous;
        }
    }
}
