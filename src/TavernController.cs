using System;
using System.Linq;
using com.zaltelio.standards;
using UnityEngine;

/// <summary>
/// Tavern team selection: the hero drop spots and the swap event.
/// </summary>
public class TavernController : TavernElement
{
    #region Variables

    /// <summary>
    /// The team's drop spots, each with a UIButton so an empty one can be clicked.
    /// </summary>
    [SerializeField] private GameObject[] surfaces;
    [SerializeField] private GameObject heroCardPrefab;
    [SerializeField] private UIGrid heroesGrid;
    [SerializeField] private HeroDescriptionHandler heroDescription;
    [SerializeField] private FactionDescriptionHandler factionDescription;
    /// <summary>
    /// One button a faction, in the order of the Faction declaration.
    /// </summary>
    [SerializeField] private UIButton[] factionButtons;
    [SerializeField] private UIButton btnBack;
    /// <summary>
    /// Hero id of the caravan's chest (a hero prefab), never offered here.
    /// </summary>
    [SerializeField] private int chestID;

    public GameObject[] Surfaces { get { return surfaces; } }

    /// <summary>
    /// Team being edited: an index into HeroData.AllHeroes for each surface, -1 for an empty one.
    /// </summary>
    private int[] team;
    private Faction chosenFaction;
    private HeroCard selectedCard;

    #endregion

    /// <summary>
    /// Raised when the player swaps two heroes.
    /// </summary>
    public event Action onHeroesSwap;

    #region Initialization

    private void Start()
    {
        team = (int[])LocalGameData.HeroData.SelectedIndexes.Clone();
        chosenFaction = LocalGameData.HeroData.ChosenFaction;

        heroDescription.OnConfirmPurchase = (faction) => ShowHeroes();
        heroDescription.onImprove += ShowHeroes;

        for (int i = 0; i < factionButtons.Length; i++)
        {
            EventDelegate factionDelegate = new EventDelegate(this, "OnClickedFaction");
            factionDelegate.parameters[0] = new EventDelegate.Parameter(i);
            EventDelegate.Set(factionButtons[i].onClick, factionDelegate);
        }
        for (int i = 0; i < surfaces.Length; i++)
        {
            EventDelegate surfaceDelegate = new EventDelegate(this, "OnClickedSurface");
            surfaceDelegate.parameters[0] = new EventDelegate.Parameter(i);
            EventDelegate.Set(surfaces[i].GetComponent<UIButton>().onClick, surfaceDelegate);
        }
        EventDelegate.Set(btnBack.onClick, OnClickedBack);

        ShowHeroes();
    }

    #endregion

    /// <summary>
    /// Rebuilds the cards: one for each team hero on its surface, then one in the grid for every
    /// other owned hero and for every hero not owned, priced in diamonds. The chest is left out.
    /// </summary>
    private void ShowHeroes()
    {
        selectedCard = null;
        foreach (var card in surfaces.SelectMany(x => x.GetComponentsInChildren<HeroCard>()).Concat(heroesGrid.GetComponentsInChildren<HeroCard>()))
        {
            Destroy(card.gameObject);
        }

        var allHeroes = LocalGameData.HeroData.AllHeroes;
        for (int i = 0; i < surfaces.Length; i++)
        {
            if (team[i] >= 0)
            {
                CreateCard(surfaces[i], allHeroes[team[i]].HeroStats, true, i);
            }
        }
        foreach (var hero in allHeroes.Where((x, i) => !team.Contains(i) && x.HeroID != chestID))
        {
            CreateCard(heroesGrid.gameObject, hero.HeroStats, true, -1);
        }
        foreach (var stats in CachedResources.GetCachedHeroes().Values.Where(x => x.heroID != chestID && allHeroes.All(h => h.HeroID != x.heroID)))
        {
            CreateCard(heroesGrid.gameObject, stats, false, -1);
        }

        heroesGrid.Reposition();
    }

    private void CreateCard(GameObject parent, HeroStats stats, bool isOwned, int surfaceIndex)
    {
        HeroCard card = NGUITools.AddChild(parent, heroCardPrefab).GetComponent<HeroCard>();
        card.SetVisuals(stats, isOwned);
        EventDelegate.Set(card.GetComponent<UIButton>().onClick, () => OnClickedCard(card, isOwned, surfaceIndex));
    }

    #region Button Logic

    /// <summary>
    /// A team card clicked after a grid card takes that hero in its place. Otherwise the card's
    /// details open (buy when not owned, upgrade when owned), and an owned grid card waits for a
    /// team card or an empty surface to be clicked.
    /// </summary>
    private void OnClickedCard(HeroCard card, bool isOwned, int surfaceIndex)
    {
        if (surfaceIndex >= 0 && selectedCard != null)
        {
            OnClickedSurface(surfaceIndex);
            return;
        }

        selectedCard = isOwned && surfaceIndex < 0 ? card : null;
        heroDescription.gameObject.SetActive(true);
        heroDescription.ShowDescription(card.CurrentHeroStats, card.HeroCardVisual.AtkIcon.spriteName, false, !isOwned);
    }

    /// <summary>
    /// Puts the hero of the waiting grid card on the surface, in place of the one there if any.
    /// </summary>
    private void OnClickedSurface(int surfaceIndex)
    {
        if (selectedCard == null)
        {
            return;
        }

        int heroID = selectedCard.CurrentHeroStats.heroID;
        team[surfaceIndex] = Array.FindIndex(LocalGameData.HeroData.AllHeroes, x => x.HeroID == heroID);
        ShowHeroes();

        if (onHeroesSwap != null)
        {
            onHeroesSwap();
        }
    }

    private void OnClickedFaction(int faction)
    {
        chosenFaction = (Faction)faction;
        factionDescription.ShowDescription(chosenFaction);
        AnalyticsController.Instance.TrackSelectFaction(chosenFaction);
    }

    /// <summary>
    /// Saves team and faction, then leaves as the deck screen does.
    /// </summary>
    private void OnClickedBack()
    {
        LocalGameData.HeroData.Update(team, chosenFaction);

        // The arena return flag is used once, then cleared.
        if (Singleton<SceneHandler>.Instance.CanReturnToArena)
        {
            Singleton<SceneHandler>.Instance.CanReturnToArena = false;
            SceneLoader.Load(SceneLoader.sceneGameplay);
        }
        else
        {
            SceneLoader.Load(SceneLoader.sceneMainScreen);
        }
    }

    #endregion
}
