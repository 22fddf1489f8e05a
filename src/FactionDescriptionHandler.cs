/*
 * Shows a popup describing one faction. ShowDescription fills the title and body with localized
 * text for that faction, tints the title, and swaps every flag and icon sprite to that faction's
 * art. Close and the Escape key hide the popup again. Both paths keep Modals.Instance.isPopupOpen
 * in step with whether this object is active.
 */
using UnityEngine;

public class FactionDescriptionHandler : MonoBehaviour {
    [SerializeField]
    private UISprite[] icons;
    [SerializeField]
    private UISprite[] flags;
    [SerializeField]
    private UILabel title;
    [SerializeField]
    private UILabel body;
    [SerializeField]
    private Color[] factionColors;

    /// <summary>
    /// Suffix used to build the sprite names in ShowDescription; a faction that matches no branch
    /// keeps the suffix left by the previous call.
    /// </summary>
    string factionColorName;

    void Update()
    {
        // Escape closes the popup only when GeneralData.FirstPlay is not set, so on a first play
        // only an explicit Close call dismisses it.
        if (Input.GetKeyDown(KeyCode.Escape) && !LocalGameData.GeneralData.FirstPlay)
            Close();
    }

    public void Close()
    {
        Modals.Instance.isPopupOpen = false;
        gameObject.SetActive(false);
    }

    public void ShowDescription(Faction faction)
    {
        Modals.Instance.isPopupOpen = true;
        gameObject.SetActive(true);

        if (faction == Faction.YELLOW)
        {
            title.text = LocalizationManager.GetKeys(LangKeys.FactionYellow);
            body.text = LocalizationManager.GetKeys(LangKeys.factionSkill_0);
            factionColorName = "yellow";
        }
        else if (faction == Faction.RED)
        {
            title.text = LocalizationManager.GetKeys(LangKeys.FactionRed);
            body.text = LocalizationManager.GetKeys(LangKeys.factionSkill_1);
            factionColorName = "red";
        }
        else if (faction == Faction.GREEN)
        {
            title.text = LocalizationManager.GetKeys(LangKeys.FactionGreen);
            body.text = LocalizationManager.GetKeys(LangKeys.factionSkill_2);
            factionColorName = "green";
        }
        else if (faction == Faction.PURPLE)
        {
            title.text = LocalizationManager.GetKeys(LangKeys.FactionPurple);
            body.text = LocalizationManager.GetKeys(LangKeys.factionSkill_3);
            factionColorName = "purple";
        }
        else if (faction == Faction.BLUE)
        {
            title.text = LocalizationManager.GetKeys(LangKeys.FactionBlue);
            body.text = LocalizationManager.GetKeys(LangKeys.factionSkill_4);
            factionColorName = "blue";
        }
        else if (faction == Faction.NEUTRAL)
        {
            title.text = LocalizationManager.GetKeys(LangKeys.FactionNeutral);
            body.text = LocalizationManager.GetKeys(LangKeys.factionSkill_5);
            factionColorName = "neutral";
        }

        // The color array is indexed by the enum's integer value, so its entries must follow the
        // Faction order and cover every value passed in.
        title.color = factionColors[(int)faction];

        // Sprite names come from the suffix, e.g. RED gives faction_red on each flag and icon_red
        // on each icon.
        foreach (var flag in flags)
            flag.spriteName = "faction_" + factionColorName;
        foreach (var icon in icons)
            icon.spriteName = "icon_" + factionColorName;
    }
}
