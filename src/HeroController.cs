using UnityEngine;

/// <summary>
/// Match hero view, beside its HeroModel.
/// </summary>
public class HeroController : MonoBehaviour
{
    #region Variables

    [SerializeField] private Animator animator;

    #endregion

    #region Public Methods

    /// <summary>
    /// Puts the hero at that slot of its own side of the board (the side its HeroModel holds), the
    /// view moved onto the slot at once when asked.
    /// </summary>
    public void SetHeroToSlot(int slot, bool atOnce)
    {
        HeroModel model = GetComponent<HeroModel>();

        foreach (HeroSlot heroSlot in FindObjectsOfType<HeroSlot>())
        {
            if (heroSlot.isHuman == model.isHuman && heroSlot.slotID == slot)
            {
                model.slot = heroSlot;
                heroSlot.hero = model;
                if (atOnce)
                {
                    transform.position = heroSlot.transform.position;
                }
            }
        }
    }

    /// <summary>
    /// Plays the hero's entrance.
    /// </summary>
    public void HeroAppearence()
    {
        animator.Play("Appearence");
    }

    #endregion
}
