/*
 * Animates the level-up badge: a border fading back and forth between full and 0.3 alpha, and an
 * arrow texture that scrolls endlessly.
 */
using System.Collections;
using UnityEngine;

public class CardLevelUpView : MonoBehaviour
{
    [SerializeField]
    private UISprite borderSprite;
    [SerializeField]
    private UITexture arrowTexture;
    private IEnumerator animationCoroutine;

    void OnEnable()
    {
        if (animationCoroutine != null)
        {
            // Unity stops coroutines when the object is disabled, so re-enabling resumes the
            // stored loop. On the first enable Start has not run yet, the field is still null, and
            // nothing starts twice.
            StartCoroutine(animationCoroutine);
        }
    }

    void Start()
    {
        GetComponent<UIWidget>().SetAnchor(transform.parent);
        TweenAlpha.Begin(borderSprite.gameObject, 1, 0.3f, 0).style = UITweener.Style.PingPong;

        animationCoroutine = ArrowAnimCoroutine();
        StartCoroutine(animationCoroutine);
    }

    private IEnumerator ArrowAnimCoroutine()
    {
        while (true)
        {
            Rect newRect = arrowTexture.uvRect;
            newRect.y -= 0.01f;

            // Wraps after 100 steps of 0.01, which takes about 5 seconds at one step per 0.05
            // seconds.
            if (newRect.y < -1)
            {
                newRect.y = 0f;
            }

            arrowTexture.uvRect = newRect;

            yield return new WaitForSeconds(0.05f);
        }
    }
}
