using UnityEngine;

/// <summary>
/// Caravan logic: the hire flow and the id that marks a chest slot.
/// </summary>
public class CaravanController : CaravanElement
{
    #region Variables

    [SerializeField] private int chestID;

    /// <summary>
    /// Hero id that marks a slot holding a chest instead of a hero.
    /// </summary>
    public int ChestID { get { return chestID; } }

    #endregion

    public void OnClickHire()
    {
    }

    public void HireConfirm()
    {
    }

    public void OnClickClose()
    {
    }
}
