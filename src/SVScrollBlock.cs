/*
 * Limits how far a scroll view's panel may be dragged upward: CheckThreshold trims a drag offset
 * so the panel's y never goes above the threshold. The threshold is measured one frame after
 * Start, once the table is reset and repositioned; until then it is 0.
 */
using System.Collections;
using UnityEngine;

public class SVScrollBlock : MonoBehaviour
{

    [SerializeField]
    private UIWidget container;

    public float Threshold
    {

        get
        {

            return threshold;
        }
    }

    private UIPanel sViewPanel;
    private UITable table;

    private float threshold;  //Limit value for downwards drag

    private void Start()
    {

        sViewPanel = gameObject.GetComponent<UIPanel>();
        table = gameObject.GetComponentInChildren<UITable>();

        StartCoroutine(InitSetup());
    }

    IEnumerator InitSetup()
    {

        yield return new WaitForEndOfFrame();

        table.transform.localPosition = Vector3.zero;

        table.Reposition();

        threshold = container.height - sViewPanel.height;
    }

    public Vector3 CheckThreshold(Vector3 _diff)
    {

        Vector3 pos = _diff;

        if (transform.localPosition.y + _diff.y > threshold)
        {

            // Example: with threshold 300 and y at 280, a drag of 50 is cut to 20, landing on 300.
            pos.y = threshold - transform.localPosition.y;
        }

        return pos;
    }
}
