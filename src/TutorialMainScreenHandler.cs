/*
 * Runs the main-screen part of a first-play tutorial. FirstAccessAnim hides the intro, moves the
 * title up and a dummy widget down over several seconds, then calls Init and shows a tutorial
 * popup whose callback advances the tutorial. Init covers the screen with an overlay and disables
 * every scene button. ShowBuilding then re-enables one button and raises its draw depth, and
 * OpenLogin re-enables all of them. Each step goes through the shared TutorialManager controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialMainScreenHandler : MonoBehaviour
{
    [SerializeField]
    private UIWidget[] buildings;
    [SerializeField]
    private UIButton[] sceneBtns;
    [SerializeField]
    private GameObject overlay;
    [SerializeField]
    private UIWidget titleWidget;
    [SerializeField]
    private UIWidget dummyWidget;
    [SerializeField]
    private GameObject blockPanel;
    [SerializeField]
    private GameObject introObj;
    [SerializeField]
    private GameObject blockObj;
    [SerializeField]
    private GameObject gameServicesPanel;
    [SerializeField]
    private GameObject loginPanel;
    [SerializeField]
    private UIScrollView mainSV;
    [SerializeField]
    private UITable table;

    private void Start() {
        if (!LocalGameData.GeneralData.FirstPlay) {
            return;
        }

        // Wait for first access anim 
        if (TutorialManager.Instance.controller.CurrentTutorialPart > 0)
        {
            TutorialManager.Instance.controller.Step();
        }
    }

    public IEnumerator FirstAccessAnim() {
        yield return new WaitForEndOfFrame();

        blockObj.SetActive(true);
        introObj.SetActive(false);
        gameServicesPanel.SetActive(false);        
        titleWidget.alpha = 0;
        yield return new WaitForEndOfFrame();
        // The title rises by its own height over 3 seconds and the dummy widget drops by the
        // scroll panel's height over 4 seconds; the 4.25 second wait outlasts both.
        TweenPosition.Begin(titleWidget.gameObject, 3, new Vector3(0, titleWidget.height + titleWidget.transform.localPosition.y, 0));
        TweenPosition.Begin(dummyWidget.gameObject, 4, new Vector3(0, -mainSV.panel.height, 0));
        yield return new WaitForSeconds(4.25f);
        
        Init();
        // The controller's Step is passed as the popup's callback, so the next tutorial step runs
        // through that popup.
        Modals.ShowTutorialPopup(TutorialManager.Instance.controller.Step, King.Happy, LangKeys.TutorialPart_B1, LangKeys.Ok);
        MainScreenViewController.canShowIntro = false;
    }

    public void Init() {
        titleWidget.gameObject.SetActive(false);
        gameServicesPanel.SetActive(false);
        blockPanel.SetActive(false);
        overlay.SetActive(true);
        
        for (int i = 0; i < sceneBtns.Length; i++) {
            sceneBtns[i].isEnabled = false;
        }

        // At the end of the frame the dummy widget is set to the same spot the tween aimed for,
        // minus the panel height.
        StartCoroutine(WaitInitPosition());
    }

    public IEnumerator WaitInitPosition() {
        yield return new WaitForEndOfFrame();

        dummyWidget.transform.localPosition = new Vector3(0, - mainSV.panel.height, 0);
    }

    public void PrePositionForArena() {
        StartCoroutine(WaitPrePosition());
    }

    IEnumerator WaitPrePosition()
    {
        yield return new WaitForEndOfFrame();
        Vector3 newPos = dummyWidget.transform.localPosition;
        // The widget moves 300 units further down, for example from -800 to -1100, before the
        // tutorial advances.
        newPos.y -= 300;
        dummyWidget.transform.localPosition = newPos;
        TutorialManager.Instance.controller.Step();
    }

    public Vector3 ShowBuilding(int _i) {
        sceneBtns[_i].isEnabled = true;
        // Depths 100 and 101 lift the building and its label in draw order, and disabling the
        // scroll view keeps the target from moving.
        buildings[_i].depth = 100;
        buildings[_i].GetComponentInChildren<UILabel>().depth = 101;
        mainSV.enabled = false;

        Vector3 pos = sceneBtns[_i].transform.position;
        // The 100 offset is added before TransformPoint, so it is applied in the button's local
        // space.
        pos.x += 100;
        return sceneBtns[_i].transform.TransformPoint(pos);
    }



    public void OpenLogin() {
        loginPanel.SetActive(true);
        gameServicesPanel.SetActive(true);
        overlay.SetActive(false);

        for (int i = 0; i < sceneBtns.Length; i++) {
            sceneBtns[i].isEnabled = true;
        }
    }

    void TutorialStep() {
        TutorialManager.Instance.controller.Step();
    }
}
