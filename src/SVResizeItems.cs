/*
 * Sizes an NGUI scroll view's grid cells and every child widget from the panel's view size, at
 * Start and again whenever Resize is called. One axis is split evenly into columns or rows. The
 * other axis comes from the aspect ratio, capped by the max value, or is the full view extent when
 * aspect is 0. The computed size is kept for other code in NewWidth and NewHeight.
 */
using UnityEngine;


public class SVResizeItems : MonoBehaviour
{

    enum Constrain { Width, Height }

    [SerializeField]
    private Constrain constrain;

    [Tooltip("Number of columns of the Grid")]
    [SerializeField]
    [Header("Only for Constrain Width")]
    private int columns = 1;

    /// <summary>
    /// rows is a float, so a fractional count such as 2.5 gives cells 40 percent of the view
    /// height.
    /// </summary>
    [Tooltip("Number of rows of the Grid")]
    [SerializeField]
    [Header("Only for Constrain Height")]
    private float rows = 1;

    [Tooltip("Leave 0 to set to Scroll View size")]
    [SerializeField]
    private float aspect;

    [SerializeField]
    private float heightGap;

    [Tooltip("Leave 0 for unlimited")]
    [SerializeField]
    private float maxWidth;

    [Tooltip("Leave 0 for unlimited")]
    [SerializeField]
    private float maxHeight;

    private int newWidth;
    private int newHeight;

    public int NewWidth
    {

        get
        {

            return newWidth;
        }
    }

    public int NewHeight
    {

        get
        {

            return newHeight;
        }
    }

    private UIPanel svPanel;
    private UIGrid svGrid;
    private Vector2 svPanelSize;

    private void Awake()
    {

        svPanel = GetComponent<UIPanel>();
        svGrid = GetComponentInChildren<UIGrid>();
    }

    private void Start()
    {

        Resize();
    }

    //Resize Grid and items
    public void Resize()
    {

        svPanelSize = svPanel.GetViewSize();

        if (constrain == Constrain.Width)
        {

            //Grid
            newWidth = Mathf.RoundToInt(svPanelSize.x / columns);

            // The cell width is set before the maxWidth cap, so a capped item keeps the full
            // column spacing. Example: a 900-wide view with 3 columns gives 300-wide cells; with
            // maxWidth 250 and aspect 2, each item becomes 250 by 125.
            svGrid.cellWidth = newWidth;

            if (aspect > 0)
            {

                if (maxWidth > 0)
                {

                    if (newWidth > maxWidth)
                        newWidth = Mathf.RoundToInt(maxWidth);
                }

                newHeight = Mathf.RoundToInt(newWidth / aspect);
            }
            else
            {

                newHeight = Mathf.RoundToInt(svPanelSize.y);
            }

            // heightGap widens only the row pitch, not the item height.
            svGrid.cellHeight = newHeight + heightGap;
        }
        else if (constrain == Constrain.Height)
        {

            //Grid
            newHeight = Mathf.RoundToInt(svPanelSize.y / rows);

            svGrid.cellHeight = newHeight;

            if (aspect > 0)
            {

                if (maxHeight > 0)
                {

                    if (newHeight > maxHeight)
                        newHeight = Mathf.RoundToInt(maxHeight);
                }

                newWidth = Mathf.RoundToInt(newHeight * aspect);
            }
            else
            {

                newWidth = Mathf.RoundToInt(svPanelSize.x);
            }

            svGrid.cellWidth = newWidth;
        }

        //Resize items
        foreach (Transform childTransf in svGrid.GetChildList())
        {

            // Every grid child gets the same size, so items stay uniform.
            childTransf.GetComponent<UIWidget>().SetDimensions(newWidth, newHeight);
        }
    }
}
