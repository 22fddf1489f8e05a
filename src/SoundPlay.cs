/*
 * Plays its clip through SoundManager at the set volume each time the UIButton on the same object
 * is clicked; without a UIButton it does nothing.
 */
using UnityEngine;
using com.zaltelio.standards;

public class SoundPlay : MonoBehaviour
{
    public AudioClip audioClip;

    private UIButton mButton;

    [Range(0f, 1f)]
    public float volume = 0.5f;

    void Start()
    {
        mButton = GetComponent<UIButton>();
        if (mButton != null)
        {
            EventDelegate.Add(mButton.onClick, () => { OnButtonClick(); });
        }
    }

    void OnButtonClick()
    {
        SoundManager.Instance.PlaySound(audioClip, volume);
    }
}
