/*
 * Draws one quest or achievement card from the values passed to Init, and reports a click by
 * passing its own GameObject to onClick, which PopupAchievements uses to hide the card.
 */
using System;
using UnityEngine;

public class QuestItem : MonoBehaviour
{
    public Action<GameObject> onClick;

    [SerializeField] private UILabel descriptionLabel;
    [SerializeField] private UILabel expRewardLabel;
    [SerializeField] private UILabel coinRewardLabel;
    [SerializeField] private UILabel diamondRewardLabel;
    [SerializeField] private UILabel progressLabel;
    [SerializeField] private UISprite progressBar;
    [SerializeField] private UISprite pamphletSprite;
    [SerializeField] private UISprite borderSprite;
    [SerializeField] private UISprite[] stars;
    [SerializeField] private UISprite glowSprite;
    [SerializeField] private UILabel doneLabel;
    [SerializeField] private Color[] missionsColor;
    [SerializeField] private string[] pamphletSpriteNames;
    [SerializeField] private string[] starSpriteNames;

    public void Init(string desc, float currentProgress, int maxProgress, int parameter, int gold, int diamond, 
        int heroExp, bool isDailyMission, int currentSeries, int totalSeries, bool canShowGlow = false)
    {
        if (desc.Equals("useHero3") || desc.Equals("useHero5"))
        {
            // The hero name comes from the key "char" + parameter + "_name"; for example,
            // parameter 4 reads "char4_name".
            descriptionLabel.text = Localization.Get(desc, true) + " " + Localization.Get("char" + parameter + "_name", true);
        }
        else if (desc.Equals("battle3faction") || desc.Equals("battle5faction"))
        {
            // parameter indexes these six faction keys, so 0 reads FactionYellow and values
            // outside 0 to 5 fall outside the array.
            string[] factionNames = {"FactionYellow", "FactionRed", "FactionGreen", "FactionPurple", "FactionBlue", "FactionNeutral"};
            descriptionLabel.text = Localization.Get(desc, true) + " " + Localization.Get(factionNames[parameter], true);
        }
        else
        {
            descriptionLabel.text = Localization.Get(desc, true);
        }

        // A reward of zero or less shows "-".
        coinRewardLabel.text = gold > 0 ? gold.ToString() : "-";
        diamondRewardLabel.text = diamond > 0 ? diamond.ToString() : "-";
        expRewardLabel.text = heroExp > 0 ? heroExp.ToString() : "-";

        progressLabel.text = currentProgress + "/" + maxProgress;

        // The bar is clamped to 0 to 1 and the done label shows from 1 up; for example, 4/3 fills
        // the bar and shows done.
        var fillAmount = currentProgress / maxProgress;
        progressBar.fillAmount = Mathf.Clamp(fillAmount, 0, 1);
        doneLabel.gameObject.SetActive(fillAmount >= 1);

        // Index 0 of the sprite names and colours is for daily missions and index 1 for
        // achievements.
        pamphletSprite.spriteName = isDailyMission ? pamphletSpriteNames[0] : pamphletSpriteNames[1];
        borderSprite.color = isDailyMission ? missionsColor[0] : missionsColor[1];

        // Stars up to currentSeries get the first star sprite; the others keep their prefab
        // sprite. Stars at or past totalSeries are hidden. With currentSeries 1, totalSeries 3 and
        // five stars, stars 0 and 1 are filled, star 2 is unchanged and stars 3 and 4 are hidden.
        // Daily missions pass 0 and 0, so every star is hidden.
        for (int i = 0; i < stars.Length; i++)
        {
            if (i <= currentSeries)
            {
                stars[i].spriteName = starSpriteNames[0];
            }
            
            if (i >= totalSeries)
            {
                stars[i].gameObject.SetActive(false);
            }
        }
        
        // Only PopupAchievements passes true, so the glow shows only on popped-up achievements.
        if (canShowGlow)
        {
            glowSprite.gameObject.SetActive(true);
            glowSprite.color = isDailyMission ? missionsColor[0] : missionsColor[1];
        }
    }

    public void OnClickedQuestItem()
    {
        onClick?.Invoke(gameObject);
    }
}
