/*
 * Shared base for collection cards that draws a progress bar with a rarity-based base sprite, a
 * "current/next" label and a fill ratio. It sets CanUpgrade when progress reaches the next
 * threshold. In the tavern and deck screens, it also shows a level-up badge for owned cards that
 * can upgrade.
 */
using UnityEngine;

public class Card : MonoBehaviour
{
    [SerializeField]
    protected GameObject cardContainer;
    [SerializeField]
    private UISprite baseSprite;
    [SerializeField]
    private UISprite barSprite;
    [SerializeField]
    private UILabel progressLabel;
    [SerializeField]
    private GameObject levelUpContainer;
    [SerializeField]
    private GameObject levelUpPrefab;
    private GameObject _levelUp;
    public bool CanUpgrade { get; private set; }

    /// <summary>
    /// Used to update the UI, with universal level, current and max cards or EXP.
    /// </summary>
    /// <param name="rarity">Hero or action rarity, used for the UI</param>
    protected void BaseVisuals(Rarity rarity, int curProgress, int nextProgress, bool isOwned = true)
    {
        baseSprite.spriteName = "exp_" + EnumToSprite.RaritySpriteName(rarity);
        progressLabel.text = curProgress + "/" + nextProgress;
        barSprite.fillAmount = (float)curProgress / (float)nextProgress;
        // For example, 5/5 fills to 1 and 7/5 exceeds it, so both can upgrade, while 4/5 gives 0.8
        // and cannot.
        CanUpgrade = barSprite.fillAmount >= 1;

        // Unowned cards and any other scene leave the badge as it was.
        if (!isOwned || (!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals(SceneLoader.sceneTavern) && !UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals(SceneLoader.sceneDeckScreen))) return;

        if (CanUpgrade)
        {
            if (_levelUp == null)
            {
                // The badge is created once and afterwards only shown or hidden.
                _levelUp = NGUITools.AddChild(levelUpContainer, levelUpPrefab);
            }
            else
            {
                _levelUp.SetActive(true);
            }
        }
        else if (_levelUp != null)
        {
            _levelUp.SetActive(false);
        }
    }
}
