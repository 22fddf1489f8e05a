/*
 * Drives the blacksmith screen during a first play. On Start it advances the tutorial, disables
 * every build but the first, locks every booster but index 1 and all booster close buttons, and
 * gives the model its own copy of the forge list. The position methods hook a target button so
 * that a click advances the tutorial, and they return a world point for the tutorial pointer.
 * GiveFirstCards grants a fixed card set and advances the tutorial when the collect view closes.
 * Every advance goes through the shared TutorialManager controller's Step.
 */
using System;
using System.Collections.Generic;
using Game.Backend.DataModels;
using UnityEngine;

public class TutorialBlacksmithHandler : BlacksmithElement
{

    [SerializeField]
    private UIButton btnBack;

    private void Start() {
        if (LocalGameData.GeneralData.FirstPlay) {

            TutorialManager.Instance.controller.Step();
            // block all builds but the first
            for (int i = 1; i < manager.controller.SmithButtons.Length; i++)
            {
                manager.controller.SmithButtons[i].isEnabled = false;
            }

            // block others boosters
            for (int i = 0; i < manager.cardBoosterVC.BoosterTypes.Length; i++) {
                if (i != 1) {
                    UIUtils.SetButtonChildrenStates(manager.cardBoosterVC.BoosterTypes[i], false);
                }
            }

            // lock close button
            foreach (var item in manager.cardBoosterVC.BoosterTypeCloseButtons) {
                UIUtils.SetButtonChildrenStates(item, false);
            }

            // A new array is filled so the model holds its own array of forge entries, separate
            // from the array in local game data.
            manager.model.ForgeList = new BlacksmithData.ForgeData[LocalGameData.BlacksmithData.ForgeList.Length];
            Array.Copy(LocalGameData.BlacksmithData.ForgeList, manager.model.ForgeList, LocalGameData.BlacksmithData.ForgeList.Length);            
        }
    }

    public Vector3 ForgeButtonPos() {
        var button = manager.controller.ForgeObjList[0].ForgeButton;

        // EventDelegate.Add appends a handler, so each call to this method attaches one more
        // handler that advances the tutorial.
        EventDelegate.Add(button.onClick, () => {
            TutorialStep();
        });

        return button.transform.TransformPoint(button.transform.position) ;
    }

    public Vector3 FinishNowPos() {
        var button = manager.controller.ForgeObjList[0].FinishNowButton;

        // EventDelegate.Set replaces the button's existing click handlers, so during the tutorial
        // a click on this button only advances it.
        EventDelegate.Set(button.onClick, () => {
            TutorialStep();
        });

        Vector3 pos = button.transform.position;
        // The 180 and 60 offsets are added before TransformPoint, which treats the vector as local
        // to the button's transform.
        pos.x += 180;
        pos.y += 60;

        return button.transform.TransformPoint(pos);
    }

    public Vector3 Booster2Pos() {
		// This replaces the booster's click handlers: a click sends a forge booster purchase
		// request with false, then advances the tutorial.
		EventDelegate.Set(manager.cardBoosterVC.BoosterTypes[1].onClick, () => {
            manager.cardBoosterVC.PurchaseForgeBoosterRequest(false);
            TutorialStep();
        });

		return manager.cardBoosterVC.BoosterTypes[1].transform.TransformPoint( manager.cardBoosterVC.BoosterTypes[1].transform.position );
    }

    public void GiveFirstCards() {
        // Five fixed card ids replace the model's card list before the collect view is opened.
        manager.model.cardsList = new List<int>() { 2, 2, 28, 28, 28 };
        manager.cardCollectVC.OnCollectBoosters();
        // The first forge's forge, upgrade and finish-now buttons are locked while the collected
        // cards are shown.
        UIUtils.SetButtonChildrenStates(manager.controller.ForgeObjList[0].ForgeButton, false);
        UIUtils.SetButtonChildrenStates(manager.controller.ForgeObjList[0].UpgradeButton, false);
        UIUtils.SetButtonChildrenStates(manager.controller.ForgeObjList[0].FinishNowButton, false);

        EventDelegate.Add(manager.cardCollectVC.CloseCollectButton.onClick, () => {
            TutorialStep();
        });
    }

    public Vector3 ActivateBackButton() {
        UIUtils.SetButtonChildrenStates(btnBack, true);

        Vector3 pos = btnBack.transform.position;
        pos.x += 20;
        pos.y += 10;

        return btnBack.transform.TransformPoint(pos);
    }

    void TutorialStep() {
        TutorialManager.Instance.controller.Step();
    }



}
