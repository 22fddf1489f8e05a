/*
 * Plays a half-second punch-scale tween on this object whenever it is enabled.
 */
using UnityEngine;

public class AnimateTweenUI : MonoBehaviour {

    private void OnEnable()
    {
        iTween.PunchScale(gameObject, iTween.Hash("amount", new Vector3(1f, 1f, 1f), "time", 0.5f));
    }
}
