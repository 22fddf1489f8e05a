/*
 * Shows end-of-match screens: victory, defeat, draw, timeout and the opponent-left warning.
 * Victory and defeat pay a gold reward, fly coins from the chest to a counted label, and pulse the
 * ad buttons. Watching a rewarded video pays the same amount again. CloseMatch hides the result
 * screens, returns to matchmaking and notifies onGameClosed. Draw and timeout are reported to
 * analytics only on the Photon master client; victory and defeat are reported by each client.
 */
using System;
using System.Collections;
using UnityEngine;

public class VictoryShowdown : MonoBehaviour
{
    public GameObject victory, defeat, draw, opponentLeftWarning, prematch, duelLabel, timeoutLabel;
    public SimpleMatchMaker matchmaking;

    /// <summary>
    /// Invoked by CloseMatch after matchmaking is resumed, if set.
    /// </summary>
    public Action onGameClosed;

    #region Variables

    [SerializeField] private UISprite spriteChest;
    /// <summary>
    /// CoinsAnim animates indexes 0 to 9, so at least ten coins are needed; every entry is hidden
    /// at the end.
    /// </summary>
    [SerializeField] private Transform[] coins; //Transforms of coins
    [SerializeField] private Transform coinsTarget; //where coins are gonna stack up. Basically, controls, where chest is
    [SerializeField] private UILabel[] labelsCoin; //UILabels for texts on coins

    [SerializeField] private GameObject[] adButtons;

    /// <summary>
    /// The last gold paid, which WatchedVideo pays again and doubles.
    /// </summary>
    private int goldReward;

    #endregion

    #region Public Methods
    public void StartDraw() {
        draw.SetActive (true);
        if (opponentLeftWarning.activeInHierarchy) {
            opponentLeftWarning.SetActive (false);
        }

        if(PhotonNetwork.isMasterClient)
        com.zaltelio.standards.Singleton<AnalyticsController>.Instance.TrackMatchResult(MatchResult.Draw);
    }
        
    public void StartVictory() {
        // The win-count achievements and the leaderboard score use MatchesWon as it stands when
        // this is called.
        com.zaltelio.standards.GamePlatform.UnlockAchievement(BatlURL.achievement_winFirst);

        if (LocalGameData.RankingData.MatchesWon >= 10) {
            com.zaltelio.standards.GamePlatform.UnlockAchievement(BatlURL.achievement_win10);
        }

        if (LocalGameData.RankingData.MatchesWon >= 50) {
            com.zaltelio.standards.GamePlatform.UnlockAchievement(BatlURL.achievement_win50);
        }

        com.zaltelio.standards.GamePlatform.SubmitScore("YOUR_LEADERBOARD_MATCHES_WON_ID", LocalGameData.RankingData.MatchesWon);

        victory.SetActive (true);
        // A victory pays GetCalculatedBonus of 20, and a defeat pays it of 10.
        goldReward = LocalGameData.CurrencyData.GetCalculatedBonus(20);
        LocalGameData.CurrencyData.AddGold(goldReward);
        StartCoroutine(CoinsAnim(goldReward));
        StartCoroutine(AdButtonsAnimation());
        com.zaltelio.standards.Singleton<SoundManager>.Instance.PlayVictoryMusic();

        if (opponentLeftWarning.activeInHierarchy) {
            opponentLeftWarning.SetActive (false);
        }
        com.zaltelio.standards.Singleton<AnalyticsController>.Instance.TrackMatchResult(MatchResult.Victory);
        }  
    
    public void OpponentLeft() {
        opponentLeftWarning.SetActive (true);
        if (prematch.activeInHierarchy) {
            prematch.SetActive (false);
        }
        }

        
    public void StartDefeat() {
            defeat.SetActive (true);
        goldReward = LocalGameData.CurrencyData.GetCalculatedBonus(10);
            LocalGameData.CurrencyData.AddGold(goldReward);
        StartCoroutine(CoinsAnim(goldReward));
        StartCoroutine(AdButtonsAnimation());
        com.zaltelio.standards.Singleton<SoundManager>.Instance.PlayDefeatMusic();

        if (opponentLeftWarning.activeInHierarchy) {
            opponentLeftWarning.SetActive(false);
        }
        com.zaltelio.standards.Singleton<AnalyticsController>.Instance.TrackMatchResult(MatchResult.Defeat);
        }

    public void CloseMatch()
        { 
        if (victory.activeInHierarchy) {
            victory.SetActive (false);
        }

        if (defeat.activeInHierarchy) {
            defeat.SetActive (false);
        }   

        if (draw.activeInHierarchy) {
            draw.SetActive (false);
        }

        if (matchmaking != null) {
            matchmaking.ReturnToMatchmaking();
        }

        if (onGameClosed != null) {
            onGameClosed.Invoke();
        }
        // A forced garbage collection and unused-asset unload follow each closed match.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        }
        
    public void StartDuel()
        {
            duelLabel.SetActive(true);
            // Fades from 1 to 0 over 1.2 s while scaling to full size over 0.8 s. When the fade
            // ends, the label is reset to invisible and zero scale, so the next call grows it from
            // zero again.
            TweenAlpha tweenA = TweenAlpha.Begin(duelLabel, 1.2f, 1f, 0f);
            TweenScale.Begin(duelLabel, 0.8f, Vector3.one);
            tweenA.AddOnFinished(delegate { DisableDuelLabel( ); });
        }

        public void StartTimeout()
        {
            timeoutLabel.SetActive(true);

            TweenAlpha tweenA = TweenAlpha.Begin(timeoutLabel, 1.2f, 1f, 0f);
            TweenScale.Begin(timeoutLabel, 0.8f, Vector3.one);
        tweenA.AddOnFinished(delegate { DisableTimeoutLabel(); });
        if (PhotonNetwork.isMasterClient)
            com.zaltelio.standards.Singleton<AnalyticsController>.Instance.TrackMatchResult(MatchResult.Timeout);
    }

        private void DisableTimeoutLabel()
        {
            UILabel texty = timeoutLabel.GetComponent<UILabel>();
            texty.alpha = 0f;
            texty.transform.localScale = Vector3.zero;
            texty.gameObject.SetActive(false);
        }

    private void DisableDuelLabel()
    {
        UILabel texty = duelLabel.GetComponent<UILabel>();
        texty.alpha = 0f;
        texty.transform.localScale = Vector3.zero;
        texty.gameObject.SetActive(false);
    }
    public void WatchAd()
    {
        // Passes WatchedVideo as the reward callback.
        AdsController.WatchRewardedVideo(WatchedVideo);
    }

    private void WatchedVideo()
    {
        // Hiding the buttons removes the way to start another video from this screen.
        HideAdButtons();

        // The base already paid is added once more, so the total is doubled. Example: 20 base and
        // 20 more, giving 40 in total, which the labels show.
        LocalGameData.CurrencyData.AddGold(goldReward);
        goldReward *= 2;
        // The coins replay and the labels show the doubled total.
        StartCoroutine(CoinsAnim(goldReward));
    }

    private IEnumerator CoinsAnim(int coinReward)
    {
        float x = 0;
        float y = 0;
        int index = 0;

        float newScale = 0.1f;
        Vector3 prePos = Vector3.zero;

        //coins go out chest
        for (int i = 0; i < 10; i++)
        {
            // Each coin starts at the chest and drifts over 2 s to a random point 0.2 left or
            // right and 0.1 to 0.5 above it.
            coins[i].gameObject.SetActive(true);
            coins[i].position = spriteChest.transform.position;
            x = UnityEngine.Random.Range(-0.2f, 0.2f);
            y = UnityEngine.Random.Range(0.1f, 0.5f);
            prePos = coins[i].position + new Vector3(x, y, 0);

            iTween.MoveTo(coins[i].gameObject, iTween.Hash("position", prePos, "time", 2f, "easetype", "easeOutCirc"));

        }

        yield return new WaitForSeconds(0.5f);

        while (index < 10)
        {
            // From half a second in, the coins are sent to coinsTarget one by one, 0.1 s apart.
            iTween.MoveTo(coins[index].gameObject, iTween.Hash("position", coinsTarget.position, "time", 0.75f, "easetype", "easeInBack"));
            index++;

            // index % 1 is 0 for any integer, so the chest pulses on every coin.
            if (index % 1 == 0)
            {
                // newScale alternates between 0 and 0.1: starting at 0.1, the first coin sets 0
                // and scales the chest to 1.1, and the next sets 0.1 and scales it to 1.0.
                newScale = 0.1f - newScale;
                TweenScale.Begin(spriteChest.gameObject, 0.09f, new Vector3(1.1f - newScale, 1.1f - newScale, 1.1f - newScale));
            }
            yield return new WaitForSeconds(0.1f);
        }

        // The amount appears only after all coins have left, and the coins hide a second later.
        foreach (UILabel label in labelsCoin) {
            label.text = coinReward.ToString();
        }

        yield return new WaitForSeconds(1f);

        for (int i = 0; i < coins.Length; i++) {
            coins[i].gameObject.SetActive (false);
        }
    }

    private IEnumerator AdButtonsAnimation()
    {
        yield return new WaitForEndOfFrame();

        foreach (GameObject but in adButtons) {
            UIWidget w = but.GetComponent<UIWidget>();

            // Each button's width swings between its current value and 40 less, repeating until
            // the tween stops or the button is hidden.
            TweenWidth tween = TweenWidth.Begin(w, .5f, w.width - 40);
            tween.style = UITweener.Style.PingPong;
        }
    }

    public void HideAdButtons()
    {
        foreach(GameObject go in adButtons)
        {
            go.SetActive(false);
        }
    }

    #endregion
}
