// Stand-in for NGUI's UIInput: an editable text field shown through a label, with submit and change callbacks.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A text input. Setting <see cref="value"/> shows it on <see cref="label"/> and runs <see cref="onChange"/> when it
/// changed; <see cref="Submit"/> (what pressing Enter does) runs <see cref="onSubmit"/>. <see cref="current"/> is the
/// input whose callbacks are running. There is no keyboard here: a test sets value and calls Submit.
/// </summary>
public class UIInput : MonoBehaviour
{
    public static UIInput current;

    public UILabel label;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public bool isSelected;
    [SerializeField] string mValue = "";

    static UIInput()
    {
        EngineHost.Resetting += () => current = null;
    }

    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? "";
            if (v == mValue)
            {
                return;
            }
            mValue = v;
            if (label != null)
            {
                label.text = v;
            }
            Run(onChange);
        }
    }

    public void Submit()
    {
        Run(onSubmit);
    }

    void Run(List<EventDelegate> list)
    {
        UIInput previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(list);
        }
        finally
        {
            current = previous;
        }
    }
}
