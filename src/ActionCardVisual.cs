/*
 * Renders an action card's art from a CardModel: sprite, mana cost, rarity frame and attack-type
 * weapon icon. It also shows a level label with up to three stars and a particle effect for
 * legendary cards. SetVisuals fills everything, while UpdateLevel alone refreshes only the level
 * part. The info button opens the card description, and ShowInfoButton lets an owner react to a
 * card click through the OnShowInfoButton callback.
 */
using System;
using UnityEngine;

public class ActionCardVisual : MonoBehaviour
{
    public Action<GameObject, bool> OnShowInfoButton;
    public CardModel Card { get; private set; }
    private GameObject mParticle;
    [SerializeField]
    private UISprite cardSprite;
    [SerializeField]
    private UISprite frameSprite;
    [SerializeField]
    private UISprite weaponSprite;
    [SerializeField]
    private UISprite[] rankSprites;
    [SerializeField]
    private UILabel manaLabel;
    [SerializeField]
    private UILabel levelLabel;
    [SerializeField]
    private GameObject particleLegendary;
    [SerializeField]
    private UIButton btnInfo;
    private UIWidget myWidget;
    private string mRank;
    [SerializeField]
    private string _starFullSpriteName = "star_full";
    [SerializeField]
    private string _starEmptySpriteName = "star_empty";
    public GameObject InfoIcon { get { return btnInfo.gameObject; } }
    public UILabel ManaLabel { get { return manaLabel; } }

    void Awake()
    {
        myWidget = gameObject.GetComponent<UIWidget>();
    }

    void Start()
    {
        // Set rather than added, so the info button keeps exactly one click handler.
        EventDelegate.Set(btnInfo.onClick, () => { ShowDescription(); });
    }

    /// <summary>
    /// Show the cards
    /// </summary>
    /// <param name="cardModel">Card filled with rarity, spriteName, description, manaCost, attackType and id.</param>
    public void SetVisuals(CardModel cardModel, bool isGameplay = false, int curLevel = 0)
    {
        Card = cardModel;

        cardSprite.spriteName = Card.SpriteName;
        manaLabel.text = Card.apCost.ToString();

        string rarityName = EnumToSprite.RaritySpriteName(Card.rarity);
        string attackTypeName = EnumToSprite.CardAttackTypeSpriteName(Card.attackType);

        frameSprite.spriteName = "frame_" + rarityName;
        weaponSprite.spriteName = attackTypeName + "_" + rarityName;

        if (isGameplay)
        {
            // In gameplay the passed level is ignored and re-read from the deck data for this
            // card.
            curLevel = LocalGameData.DeckData.GetCurrentLevel(cardModel.CardID);
        }

        UpdateLevel(curLevel);

        CheckCardParticles();
        AnchorToParent(isGameplay);
    }

    public void UpdateLevel(int curLevel)
    {
        // Levels are stored from 0 but shown from 1, and each star fills at shown levels 10, 20
        // and 30. A stored 19 therefore shows "Level 20" with two full stars, and rankSprites
        // needs at least three entries.
        curLevel += 1;
        levelLabel.text = LocalizationManager.GetKeys(LangKeys.Level) + " " + curLevel;

        rankSprites[0].spriteName = curLevel >= 10 ? _starFullSpriteName : _starEmptySpriteName;
        rankSprites[1].spriteName = curLevel >= 20 ? _starFullSpriteName : _starEmptySpriteName;
        rankSprites[2].spriteName = curLevel >= 30 ? _starFullSpriteName : _starEmptySpriteName;
    }

    public void AnchorToParent(bool isGameplay)
    {
        if (isGameplay)
        {
            // Gameplay insets the card inside its parent by fractional margins; elsewhere it is
            // anchored to the parent with zero offsets.
            myWidget.SetAnchor(transform.parent.gameObject, 0.05f, 0.074f, 0.95f, 0.925f);
        }
        else
        {
            myWidget.SetAnchor(transform.parent.gameObject, 0, 0, 0, 0);
        }
    }

    private void CheckCardParticles()
    {
        if (Card.rarity == Rarity.Legendary)
        {
            // The effect is instantiated once and reactivated later. After Destroy in the other
            // branch, Unity treats the field as null, so the next legendary card builds a new one.
            if (mParticle == null)
            {
                mParticle = NGUITools.AddChild(gameObject, particleLegendary);
            }
            else
            {
                mParticle.SetActive(true);
            }

            //Change Particle Sorting Order
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals(SceneLoader.sceneBlacksmith))
            {
                foreach (var item in mParticle.GetComponentsInChildren<ParticleSystemRenderer>())
                {
                    item.sortingOrder = 7;
                }
            }
        }
        else
        {
            if (mParticle) Destroy(mParticle);
        }
    }

    public void ShowInfoButton()
    {
        // Without a subscriber, a card click does nothing.
        if (OnShowInfoButton != null)
        {
            OnShowInfoButton(btnInfo.gameObject, false);
        }
    }

    private void ShowDescription()
	{
		Modals.ShowCardDescription(Card);
	}
}
