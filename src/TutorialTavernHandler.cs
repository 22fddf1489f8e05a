/*
 * On first play it advances the tutorial and waits for a hero swap; the first swap unsubscribes
 * itself, steps again and unlocks the back button.
 */
using UnityEngine;

public class TutorialTavernHandler : TavernElement
{
    [SerializeField]
    private UIButton btnBack;
    private void Start()
    {
        if (LocalGameData.GeneralData.FirstPlay)
        {
            TutorialManager.Instance.controller.Step();
            manager.controller.onHeroesSwap += DeactivateHand;
        }
    }

    public Vector3 SurfacePos(int _i) {
        return manager.controller.Surfaces[_i].transform.position;
    }

    void DeactivateHand() {

        manager.controller.onHeroesSwap -= DeactivateHand;
        TutorialManager.Instance.controller.Step();
        UIUtils.SetButtonChildrenStates(btnBack, true);
    }

}
