/*
 * Fills one effect row: it sets the icon sprite and localized title, and builds the value label
 * from the number (left out when zero) followed by a space and the localized condition text.
 */
using UnityEngine;

public class CardEffectDescription : MonoBehaviour {

    [SerializeField]
    private UISprite effectIconSprite;
    [SerializeField]
    private UILabel effectTitle;
    [SerializeField]
    private UILabel effectValue;

    public void SetEffectDescription(string iconName, string effectTitle, float effectValue, string conditionText) {
        effectIconSprite.spriteName = iconName;

        this.effectValue.text = string.Empty;
        this.effectTitle.text = Localization.Get(effectTitle, true);

        // With a value of 5 the label reads "5 " plus the condition; with 0 it is just a leading
        // space plus the condition.
        if (effectValue != 0)
        {
            this.effectValue.text += effectValue.ToString();
        }


        this.effectValue.text += " " + Localization.Get(conditionText, true);
    }
}
