/// <summary>
/// NGUI helpers.
/// </summary>
public static class UIUtils
{
    /// <summary>
    /// Enables or disables the button and every button under it, inactive ones included.
    /// </summary>
    public static void SetButtonChildrenStates(this UIButton button, bool state)
    {
        if (button == null)
        {
            return;
        }
        button.isEnabled = state;
        foreach (var child in button.GetComponentsInChildren<UIButton>(true))
        {
            child.isEnabled = state;
        }
    }
}
