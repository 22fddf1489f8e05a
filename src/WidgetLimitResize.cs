/*
 * Caps a widget's width or height once at Awake by pulling its anchors in equally from both sides.
 * Example: a 1000-wide widget with limit 800 gets a left offset of 100 and a right offset of -100.
 */
using UnityEngine;

public class WidgetLimitResize : MonoBehaviour
{

    enum Constrain { Width, Height }

    [SerializeField]
    private Constrain constrain;

    [SerializeField]
    private float limit;

    private UIWidget thisWidget;

    private void Awake()
    {

        thisWidget = GetComponent<UIWidget>();

        if (constrain == Constrain.Width)
        {

            if (thisWidget.width > limit)
            {

                float diff = (thisWidget.width - limit) * 0.5f;

                thisWidget.leftAnchor.absolute = (int)diff;
                thisWidget.rightAnchor.absolute = (int)-diff;
            }

        }
        else if (constrain == Constrain.Height)
        {

            if (thisWidget.height > limit)
            {

                float diff = (thisWidget.height - limit) * 0.5f;

                // Height adds diff to the existing offsets, while width replaces them with plus or
                // minus diff.
                thisWidget.bottomAnchor.Set(0, thisWidget.bottomAnchor.absolute + diff);
                thisWidget.topAnchor.Set(1, thisWidget.topAnchor.absolute - diff);
            }
        }
    }
}
