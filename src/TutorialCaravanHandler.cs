/*
 * Scripts the caravan screen during a first play. On Start it advances the tutorial, hides hero
 * info, locks the close button and the three hero slots, and rewires Hire so that it only calls
 * HireConfirm. ChooseCaravan fills the three slots from cached heroes and marks only the first
 * slot as active. CaravanHeroPos then activates a given slot and returns the pointer position for
 * it. A click on a slot advances the tutorial at the end of that frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialCaravanHandler : CaravanElement {

    [SerializeField]
    private GameObject panelInfos;
    [SerializeField]
    private UIButton btnOverlayHeroInfos;
    [SerializeField]
    private UIButton btnBack;

	void Start () {
        if (LocalGameData.GeneralData.FirstPlay) {
            TutorialManager.Instance.controller.Step();
            btnOverlayHeroInfos.enabled = false;
            panelInfos.SetActive(false);

            UIUtils.SetButtonChildrenStates(manager.view.BtnClose, false);

            // The slots start disabled, but each still gets a handler, so a click on a slot
            // advances the tutorial once it is enabled.
            for (int i = 0; i < 3; i++){
                manager.view.HeroesSlot[i].isEnabled = false;
                EventDelegate.Add(manager.view.HeroesSlot[i].onClick, () => { StartCoroutine(OnClickedHeroSlot()); });
            }

            EventDelegate.Set(manager.view.BtnHire.onClick, () => {
                manager.controller.HireConfirm();
            });

        }
    }

    public void ChooseCaravan(int _caravan) {
        int[] heroIds;
        
        if (_caravan == 0) {
            heroIds = new int[]{27, 999, 29};
        }else {
            heroIds = new int[] { 30, 30, 31 };
        }

        for (int i = 0; i < 3; i++) {
            manager.model.LocalHeroesStats[i] = CachedResources.GetCachedHeroes()[heroIds[i]];
        }
        // A new flag array replaces the old one, so slots 1 and 2 stay inactive until
        // CaravanHeroPos turns them on.
        manager.model.IsSlotsActive = new bool[]{ true, false, false };

        manager.view.CreateHeroesCard();
    }

    public Vector3 CaravanHeroPos(int _i) {
        manager.model.IsSlotsActive[_i] = true;
        manager.view.CheckHiredHeroes();

        Vector3 pos = manager.view.HeroesSlot[_i].transform.position;
        if (_i == 1) {
            // For slot 1 the x coordinate is set to a fixed 0.08 instead of being offset; y and z
            // keep the slot's position.
            pos.x = 0.08f;
        }

        return pos;
    }

    public Vector3 CaravanHireButtonPos() {
        Vector3 pos = manager.view.BtnHire.transform.position;
        pos.x += 100;
        return manager.view.BtnHire.transform.TransformPoint(pos);
    }

    public Vector3 ActivateBackButton() {
        UIUtils.SetButtonChildrenStates(btnBack, true);

        Vector3 pos = btnBack.transform.position;
        pos.x += 20;
        pos.y += 10;

        return btnBack.transform.TransformPoint(pos);
    }

    IEnumerator OnClickedHeroSlot() {
        // Step runs after the end of the current frame, not inside the click handler.
        yield return new WaitForEndOfFrame();
        TutorialStep();        
    }

    void TutorialStep() {
        TutorialManager.Instance.controller.Step();
    }
}
