using System;
using System.Collections.Generic;
using Game.Backend.DataModels;
using UnityEngine;

namespace com.zaltelio.standards
{
    /// <summary>
    /// Blacksmith logic: the smith buttons, the forge widgets and the forge being worked on.
    /// </summary>
    public class BlacksmithController : BlacksmithElement
    {
        #region Variables

        [SerializeField] private UIButton[] smithButtons;
        [SerializeField] private List<ForgeObj> forgeObjList = new List<ForgeObj>();
        [SerializeField] private int curForge;

        /// <summary>
        /// Set once the forges have been shown, so only a forge the player saw locked plays the unlock.
        /// </summary>
        private bool forgesShown;

        public UIButton[] SmithButtons { get { return smithButtons; } }

        public List<ForgeObj> ForgeObjList { get { return forgeObjList; } }

        /// <summary>
        /// Index of the selected forge.
        /// </summary>
        public int CurForge { get { return curForge; } }

        #endregion

        #region Initialization

        /// <summary>
        /// Builds one forge widget per saved forge, wires its buttons and smith, and keeps the forges current.
        /// </summary>
        private void Start()
        {
            TakeForges();
            for (int i = 0; i < manager.model.ForgeList.Length; i++)
            {
                int forge = i;
                ForgeObj forgeObj = manager.view.CreateForge(i);
                EventDelegate.Set(forgeObj.ForgeButton.onClick, () => OnClickedForge(forge));
                EventDelegate.Set(forgeObj.FinishNowButton.onClick, () => OnClickedForge(forge));
                EventDelegate.Set(smithButtons[i].onClick, () => OnClickedForge(forge));
                EventDelegate.Set(forgeObj.UpgradeButton.onClick, () => manager.cardSellVC.OpenSell());
                forgeObjList.Add(forgeObj);
            }
            UpdateForgeInfos();
            InvokeRepeating("UpdateForgeInfos", 1f, 1f);
        }

        #endregion

        /// <summary>
        /// Refreshes the forge widgets from model.ForgeList.
        /// </summary>
        public void UpdateForgeInfos()
        {
            TakeForges();
            for (int i = 0; i < forgeObjList.Count; i++)
            {
                BlacksmithData.ForgeData forge = manager.model.ForgeList[i];
                ForgeObj.ForgeStatus status = StatusOf(forge);

                if (forgesShown && forgeObjList[i].CurrentForgeStatus == ForgeObj.ForgeStatus.LOCKED && status != ForgeObj.ForgeStatus.LOCKED)
                {
                    manager.view.StartCoroutine(manager.view.UnlockAnim(manager.view.SmithLocks[i].transform.position));
                    AnalyticsController.Instance.TrackUnlockForge(i);
                }

                forgeObjList[i].CurrentForgeStatus = status;
                manager.view.SmithLocks[i].SetActive(status == ForgeObj.ForgeStatus.LOCKED);
                manager.view.ForgeAnims[i].SetActive(status == ForgeObj.ForgeStatus.WORKING);
                manager.view.SmithAlerts[i].SetActive(status == ForgeObj.ForgeStatus.READY);
                manager.view.SmithTimeLabels[i].gameObject.SetActive(status == ForgeObj.ForgeStatus.WORKING);
                forgeObjList[i].FinishNowButton.gameObject.SetActive(status == ForgeObj.ForgeStatus.WORKING);

                if (status == ForgeObj.ForgeStatus.WORKING)
                {
                    TimeSpan left = forge.FinishJobTime - DateTime.UtcNow;
                    manager.view.SmithTimeLabels[i].text = string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
                }
            }
            forgesShown = true;
        }

        /// <summary>
        /// Outside the first play the model follows the saved forges, which each server answer replaces;
        /// in the first play the tutorial keeps its own copy there.
        /// </summary>
        private void TakeForges()
        {
            if (!LocalGameData.GeneralData.FirstPlay || manager.model.ForgeList == null)
            {
                manager.model.ForgeList = LocalGameData.BlacksmithData.ForgeList;
            }
        }

        /// <summary>
        /// A forge holding a booster is ready once the server marks it collectable or its job time is over.
        /// </summary>
        private static ForgeObj.ForgeStatus StatusOf(BlacksmithData.ForgeData forge)
        {
            if (!forge.IsUnlocked)
            {
                return ForgeObj.ForgeStatus.LOCKED;
            }
            if (forge.BoosterType < 0)
            {
                return ForgeObj.ForgeStatus.IDLE;
            }
            return forge.IsActive || forge.FinishJobTime <= DateTime.UtcNow ? ForgeObj.ForgeStatus.READY : ForgeObj.ForgeStatus.WORKING;
        }

        /// <summary>
        /// Selects the forge and acts by its state: booster panel, finish now, or collect; a locked forge does nothing.
        /// </summary>
        private void OnClickedForge(int forge)
        {
            curForge = forge;
            switch (forgeObjList[forge].CurrentForgeStatus)
            {
                case ForgeObj.ForgeStatus.IDLE:
                    manager.cardBoosterVC.OnOpenBoosterPanel();
                    break;
                case ForgeObj.ForgeStatus.WORKING:
                    // Each hour left counts whole: 2.5 hours at 8 diamonds an hour cost 24.
                    double hoursLeft = Math.Ceiling((manager.model.ForgeList[forge].FinishJobTime - DateTime.UtcNow).TotalHours);
                    manager.cardCollectVC.OnClickedFinish((int)(hoursLeft * LocalGameData.MetaData.ForgeRushPricePerHour));
                    break;
                case ForgeObj.ForgeStatus.READY:
                    manager.cardCollectVC.OnCollectBoosters();
                    break;
            }
        }
    }
}
