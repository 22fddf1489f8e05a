/*
 * Drives the caravan hiring screen, where three slots each hold either a hero card with a gold
 * price or a chest. Slot data comes from the tutorial model while FirstPlay is set and from saved
 * caravan slots otherwise. Picking a hero moves its card into a hire panel with its description,
 * and ReturnHeroToGrid moves it back into the grid. CheckHiredHeroes greys out inactive slots and
 * moves the caravan in or out depending on how many slots remain, while CoinsAnim and
 * ShowHireEffects play the chest and hire feedback. Hire and close clicks are forwarded to the
 * manager's controller.
 */
using System.Collections;
using com.zaltelio.standards;
using UnityEngine;

public class CaravanView : CaravanElement
{
    [SerializeField]
    private GameObject heroCardPrefab;
    [SerializeField]
    private GameObject chestPrefab;
    [SerializeField]
    private UIButton[] heroesSlot;
    [SerializeField]
    private UIScrollView sView;
    [SerializeField]
    private UIGrid grid;
    [SerializeField]
    private UILabel timeText;
    [SerializeField]
    private Transform[] coins;
    [SerializeField]
    private Transform coinIcon;
    [SerializeField]
    private GameObject blockHelper;
    [SerializeField]
    private GameObject[] hireParticles;
    [SerializeField]
    private Animator caravanAnimator;
    [SerializeField]
    private Animator bellAnimator;

    [Header("HERO INFOS")]
    [SerializeField]
    private HeroDescriptionHandler heroDescription;
    [SerializeField]
    private GameObject panelHire;
    [SerializeField]
    private GameObject hireBox;
    [SerializeField]
    private GameObject heroContainer;
    [SerializeField]
    private UIButton btnHire;
    [SerializeField]
    private UIButton btnClose;
    private Transform heroCard;
    /// <summary>
    /// Cards spawned per slot, kept so that a rebuild can destroy the previous ones.
    /// </summary>
    GameObject[] cardsGOs = new GameObject[3];

    public UIButton[] HeroesSlot { get { return heroesSlot; } }
    public UILabel TimeText { get { return timeText; } }
    public UIButton BtnHire { get { return btnHire; } }
    public UIButton BtnClose { get { return btnClose; } }


    void OnDisable()
    {
        // Stopping by name only affects coroutines that were started by the same name.
        StopCoroutine("CoinsAnim");
        StopCoroutine("ReturnHeroToGrid");
    }

    void Start()
    {
        hireBox.SetActive(false);

        EventDelegate.Set(btnHire.onClick, () => { manager.controller.OnClickHire(); });
        heroDescription.onClose = manager.controller.OnClickClose;
    }

    public void CreateHeroesCard()
    {
        int curHeroId = 0;
        HeroStats curHeroStats = null;

        for (int i = 0; i < 3; i++)
        {
            // Calling this again replaces each slot's card instead of stacking a new one on top.
            if (cardsGOs[i] != null)
            {
                Destroy(cardsGOs[i]);
            }

            if (LocalGameData.GeneralData.FirstPlay)
            {
                curHeroId = manager.model.LocalHeroesStats[i].heroID;
                curHeroStats = manager.model.LocalHeroesStats[i];
            }
            else
            {
                curHeroId = LocalGameData.CaravanData.caravanSlots[i].HeroID;
                curHeroStats = LocalGameData.CaravanData.caravanSlots[i].HeroStats;
            }

            // A slot whose id equals the controller's ChestID gets the chest prefab, stretched to
            // the slot, and no price.
            if (curHeroId == manager.controller.ChestID)
            {
                var go = NGUITools.AddChild(heroesSlot[i].gameObject, chestPrefab);
                go.GetComponent<UIWidget>().SetAnchor(go.transform.parent);
                cardsGOs[i] = go;
                continue;
            }

            var goHeroCard = NGUITools.AddChild(heroesSlot[i].gameObject, heroCardPrefab);
            HeroCardVisual g_heroCard = goHeroCard.GetComponent<HeroCardVisual>();
            // Passed as owned, so no diamond price or grey tint is applied. ShowHidePrice then
            // hides the stars, and the GoldPrice setter shows the gold price and makes it the
            // price object that is toggled later.
            g_heroCard.SetVisuals(curHeroStats, true, LocalGameData.HeroData.GetCurrentLevel(curHeroStats.heroID));
            g_heroCard.ShowHidePrice(true);
            g_heroCard.GoldPrice = curHeroStats.price;

            cardsGOs[i] = goHeroCard;
        }
    }

    public void OpenPurchaseInfo(Transform t, int selectedSlot, string atkIconName)
    {
        // Kept for ReturnHeroToGrid, which relies on this having been set first.
        heroCard = t;
        panelHire.gameObject.SetActive(true);
        btnClose.gameObject.SetActive(true);

        heroCard.SetParent(heroContainer.transform);
        hireBox.SetActive(true);

        foreach (var item in grid.GetChildList())
        {
            item.localPosition = new Vector3(item.position.x - 5, 0, 0);
        }

        grid.Reposition();

        // The card slides to the container's center and widens to the container's width over 0.2
        // seconds.
        TweenPosition.Begin(heroCard.gameObject, 0.2f, Vector3.zero).method = UITweener.Method.EaseOut;
        TweenWidth.Begin(heroCard.GetComponent<UIWidget>(), 0.2f, heroContainer.GetComponent<UIWidget>().width);

        // Uses the same data-source rule as CreateHeroesCard, indexed by the selected slot.
        var heroStats = LocalGameData.GeneralData.FirstPlay ? manager.model.LocalHeroesStats[selectedSlot] : LocalGameData.CaravanData.caravanSlots[selectedSlot].HeroStats;

        heroDescription.ShowDescription(heroStats, atkIconName, true, false);
    }

    public IEnumerator ReturnHeroToGrid(bool _canEnable = true)
    {
        hireBox.SetActive(false);
        btnClose.gameObject.SetActive(false);

        heroCard.SetParent(grid.transform);

        // Restores the price and attack icon and shrinks the card back to the scroll view's item
        // width.
        heroCard.GetComponentInChildren<HeroCardVisual>().ShowHidePrice(true);
        heroCard.GetComponentInChildren<HeroCardVisual>().AtkIcon.gameObject.SetActive(true);
        TweenWidth.Begin(heroCard.GetComponent<UIWidget>(), 0.2f, sView.GetComponent<SVResizeItems>().NewWidth);

        grid.Reposition();
        grid.repositionNow = true;

        // The card button is re-enabled 0.3 seconds in, and the panel is hidden 0.1 seconds after
        // that, once the 0.2-second tweens have finished.
        yield return new WaitForSeconds(0.3f);

        if (_canEnable)
        {
            heroCard.GetComponent<UIButton>().isEnabled = true;
        }

        yield return new WaitForSeconds(0.1f);

        panelHire.gameObject.SetActive(false);

        if (LocalGameData.GeneralData.FirstPlay)
        {
            // During the first play, closing the hire panel advances the tutorial.
            TutorialManager.Instance.controller.Step();
        }
    }

    public void CheckHiredHeroes()
    {
        int unavailableHeroes = 0;
        bool isSlotActive = false;

        for (int i = 0; i < 3; i++)
        {
            // Inactive slots are disabled, greyed with half-alpha labels and counted; active ones
            // are restored to white with full alpha.
            isSlotActive = LocalGameData.GeneralData.FirstPlay ? manager.model.IsSlotsActive[i] : LocalGameData.CaravanData.caravanSlots[i].isActive;

            heroesSlot[i].isEnabled = isSlotActive;

            if (isSlotActive == false)
            {
                if (LocalGameData.GeneralData.FirstPlay == false && LocalGameData.CaravanData.caravanSlots[i].HeroID == manager.controller.ChestID)
                {
                    heroesSlot[i].transform.GetChild(0).GetComponentInChildren<UISprite>().spriteName = "baus2"; //Chest opened
                }

                ChangeSlotColors(i, Color.grey, 0.5f);
                unavailableHeroes++;
                continue;
            }

            ChangeSlotColors(i, Color.white, 1f);
        }

        // For example, all three slots inactive gives a count of 3, which sends the caravan away;
        // any lower count keeps it or brings it in.
        AnimateCaravan(unavailableHeroes);
    }

    public IEnumerator AnimateBell()
    {
        bellAnimator.Play("BellAnim");
        // The caravan drives off to x -1.2 over 2 seconds and is then placed at x 1.2.
        // AnimateCaravan then sees it right of 1, drives it to 0 and stops it 2.5 seconds later.
        MoveCaravan(-1.2f, 2f);

        yield return new WaitForSeconds(2f);

        caravanAnimator.transform.position = new Vector3(1.2f, caravanAnimator.transform.position.y, caravanAnimator.transform.position.z);
        AnimateCaravan();
    }

    void AnimateCaravan(int unavailableHeroes = 0)
    {
        // While any slot is still available, the caravan only moves in when it sits right of x 1.
        // With all three unavailable, it only moves out when it is left of x 1, so a caravan
        // already in place is not tweened again.
        if (unavailableHeroes < 3)
        {
            if (caravanAnimator.transform.position.x > 1)
            {
                MoveCaravan(0);
                StartCoroutine(StopCaravanAnimation(2.5f));
            }
        }
        else
        {
            if (caravanAnimator.transform.position.x < 1)
            {
                MoveCaravan(-1.2f);
            }
        }
    }

    private void MoveCaravan(float xPos, float time = 3)
    {
        var curPos = caravanAnimator.transform.position;

        iTween.MoveTo(caravanAnimator.gameObject, iTween.Hash("position", new Vector3(xPos, curPos.y, curPos.z), "time", time, "easetype", iTween.EaseType.easeOutQuad));

        // GetComponentsInChildren includes the caravan's own Animator, so it and all child
        // animators play Move.
        foreach (Animator anim in caravanAnimator.GetComponentsInChildren<Animator>())
        {
            anim.Play("Move");
        }
    }

    IEnumerator StopCaravanAnimation(float time)
    {
        yield return new WaitForSeconds(time);

        // Settles the caravan with a small horizontal punch before switching the animators to
        // Stop.
        iTween.PunchPosition(caravanAnimator.gameObject, new Vector3(-0.05f, 0, 0), 5);
        foreach (Animator anim in caravanAnimator.GetComponentsInChildren<Animator>())
        {
            anim.Play("Stop");
        }
    }

    private void ChangeSlotColors(int _i, Color _color, float _alpha)
    {
        foreach (UISprite sprite in heroesSlot[_i].GetComponentsInChildren<UISprite>())
        {
            // Sprites named generic_box are left untinted.
            if (sprite.spriteName.Equals("generic_box")) continue;

            sprite.color = _color;
        }

        foreach (UILabel label in heroesSlot[_i].GetComponentsInChildren<UILabel>())
        {
            label.alpha = _alpha;
        }
    }

    public IEnumerator ShowHireEffects(HeroStats _heroStats, int _curClicked)
    {
        yield return new WaitForSeconds(0.6f);

        //------Particles
        int particleIndex = 0;
        Vector3 particlePos = heroesSlot[_curClicked].transform.position;
        particlePos.z = -1;

        // Rarity picks the hire particle: Common 0, Rare 1, UltraRare 2, Legendary 3. Any other
        // rarity keeps index 0, and hireParticles needs four entries.
        if (_heroStats.rarity == Rarity.Common) particleIndex = 0;
        if (_heroStats.rarity == Rarity.Rare) particleIndex = 1;
        if (_heroStats.rarity == Rarity.UltraRare) particleIndex = 2;
        if (_heroStats.rarity == Rarity.Legendary) particleIndex = 3;

        var particle = Instantiate(hireParticles[particleIndex], particlePos, Quaternion.Euler(new Vector3(-90, 0, 0)));

        Destroy(particle, 2f);
    }

    public IEnumerator CoinsAnim(int _curClicked)
    {
        float randomX = 0;
        float randomY = 0;

        float newScale = 0.1f;
        Vector3 newPos = Vector3.zero;

        Transform slotTransform = heroesSlot[_curClicked].transform;
        slotTransform.GetChild(0).GetComponentInChildren<UISprite>().spriteName = "baus2"; // opened chest
        heroesSlot[_curClicked].isEnabled = false;

        // blockHelper stays active for the whole coin sequence and is cleared only after the slots
        // are rechecked.
        blockHelper.SetActive(true);

        // Uses the first ten coins, each starting at the slot and scattering up to 0.2 units in x
        // and y over 2 seconds.
        for (int i = 0; i < 10; i++)
        {
            coins[i].gameObject.SetActive(true);
            coins[i].position = slotTransform.position;

            //NEW POSITION -----------------
            randomX = Random.Range(-0.2f, 0.2f);
            randomY = Random.Range(-0.2f, 0.2f);
            newPos = coins[i].position + new Vector3(randomX, randomY, 0);

            iTween.MoveTo(coins[i].gameObject, iTween.Hash("position", newPos, "time", 2f, "easetype", "easeOutCirc"));
        }


        yield return new WaitForSeconds(0.5f);


        int coinIndex = 0;

        // After half a second, one coin flies to the coin icon every 0.1 seconds.
        while (coinIndex < 10)
        {
            iTween.MoveTo(coins[coinIndex].gameObject, iTween.Hash("position", coinIcon.position, "time", 0.75f, "easetype", "easeInBack"));

            coinIndex++;

            if (coinIndex % 1 == 0)
            {
                // newScale alternates between 0 and 0.1 from its start of 0.1, so the slot pulses
                // to scale 1.1, then 1.0, then 1.1, once per coin.
                newScale = 0.1f - newScale;
                TweenScale.Begin(slotTransform.gameObject, 0.1f - 0.01f, new Vector3(1.1f - newScale, 1.1f - newScale, 1.1f - newScale));
            }

            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.25f);

        // Hides every coin in the array, not just the ten animated, then refreshes the slots,
        // which also re-runs the caravan movement check.
        for (int x = 0; x < coins.Length; x++)
        {
            coins[x].gameObject.SetActive(false);
        }

        CheckHiredHeroes();
        blockHelper.SetActive(false);
    }
}
