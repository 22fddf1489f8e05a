using UnityEngine;

/// <summary>
/// Board slot of a match hero, with its life bar. The board has one per slot index on each side.
/// </summary>
public class HeroSlot : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Side of the board: the human player's, or the opponent's.
    /// </summary>
    public bool isHuman;
    public int slotID;
    public HeroModel hero;

    [SerializeField] private UISprite lifeBar;
    [SerializeField] private UILabel lifeLabel;

    #endregion

    #region Public Methods

    /// <summary>
    /// Shows the seated hero's health.
    /// </summary>
    public void UpdateLifeBar()
    {
        lifeBar.fillAmount = (float)hero.Health / hero.MaxHealth;
        lifeLabel.text = hero.Health.ToString();
    }

    #endregion
}
