/*
 * Logs game events to Firebase Analytics, one fixed event name per action. Awake initializes and
 * enables the plugin and sets its session durations. Each public Track method then picks the event
 * name, either directly or by matching its argument, and sends it. Only forge unlocks, hired
 * heroes and destroyed cards carry a small parameter dictionary. Arguments that match no case
 * either fall back to a default event or log nothing, depending on the method.
 */
using System.Collections.Generic;
using com.zaltelio.standards;

public class AnalyticsController : Singleton<AnalyticsController>
{
    #region Constants

    /// <summary>
    /// Each constant's value is the exact event name sent to Firebase, so renaming a value splits
    /// that event's history in the reports.
    /// </summary>
    private const string STARTED_GAME = "STARTED_GAME";
    private const string OPENED_STORE = "OPENED_STORE";
    private const string WATCHED_VIDEO = "WATCHED_VIDEO";
    private const string COMPLETED_DAILY_QUESTS = "COMPLETED_DAILY_QUESTS";
    private const string UNLOCKED_FORGE = "UNLOCKED_FORGE";
    private const string HIRED_HERO = "HIRED_HERO";
    private const string DESTROYED_CARDS = "DESTROYED_CARDS";
    /// <summary>
    /// The value sent is LOGIN_GOOGLEPLAY, which differs from the constant's own name.
    /// </summary>
    private const string LOGIN_GOOGLE = "LOGIN_GOOGLEPLAY";
    private const string LOGIN_FB = "LOGIN_FB";
    private const string PLAYER_GENDER_MALE = "PLAYER_GENDER_MALE";
    private const string PLAYER_GENDER_FEMALE = "PLAYER_GENDER_FEMALE";
    private const string PLAYER_GENDER_UNKNOWN = "PLAYER_GENDER_UNKNOWN";
    private const string TUTORIAL_COMPLETED = "TUTORIAL_COMPLETED";
    private const string TUTORIAL_COMPLETE_PART = "TUTORIAL_COMPLETE_PART";
    private const string TUTORIAL_COMPLETE_ALL = "TUTORIAL_COMPLETE_ALL";
    private const string FORGED_FREE = "FORGED_FREE";
    private const string FORGED_GOLD = "FORGED_GOLD";
    private const string FORGED_VIDEO = "FORGED_VIDEO";
    private const string FORGED_DIAMOND = "FORGED_DIAMOND";
    private const string SELECTED_FACTION_YELLOW = "SELECTED_FACTION_YELLOW";
    private const string SELECTED_FACTION_RED = "SELECTED_FACTION_RED";
    private const string SELECTED_FACTION_GREEN = "SELECTED_FACTION_GREEN";
    private const string SELECTED_FACTION_PURPLE = "SELECTED_FACTION_PURPLE";
    private const string SELECTED_FACTION_BLUE = "SELECTED_FACTION_BLUE";
    private const string SELECTED_FACTION_NEUTRAL = "SELECTED_FACTION_NEUTRAL";
    private const string MATCH_RESULT_DRAW = "MATCH_RESULT_DRAW";
    private const string MATCH_RESULT_VICTORY = "MATCH_RESULT_VICTORY";
    private const string MATCH_RESULT_DEFEAT = "MATCH_RESULT_DEFEAT";
    private const string MATCH_RESULT_TIMEOUT = "MATCH_RESULT_TIMEOUT";
    private const string MATCH_OPPONENT_HUMAN = "MATCH_OPPONENT_HUMAN";
    private const string MATCH_OPPONENT_AI = "MATCH_OPPONENT_AI";
    private const string CARAVAN_REFRESH_VIDEO = "CARAVAN_REFRESH_VIDEO";
    private const string CARAVAN_REFRESH_DIAMONDS = "CARAVAN_REFRESH_DIAMONDS";

    #endregion

    #region Main Methods

    /// <summary>
    /// Initialization comes first, then enabling, and only then are the minimum session length and
    /// the session timeout passed to the plugin.
    /// </summary>
    private void Awake()
    {
        FirebaseAnalytics.Init();
        FirebaseAnalytics.SetEnabled(true);

        //Set Minimum Session Duration
        FirebaseAnalytics.SetMinimumSessionDuration(5000);

        //Set Session Timeout Duration
        FirebaseAnalytics.SetSessionTimeoutDuration(1800000);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Events without extra data pass null as the parameter dictionary, as do all the other
    /// parameterless Track methods.
    /// </summary>
    public void TrackLoginFB()
    {
        FirebaseAnalytics.LogEvent(LOGIN_FB, null);
    }

    public void TrackLoginGP()
    {
        FirebaseAnalytics.LogEvent(LOGIN_GOOGLE, null);
    }

    public void TrackStartGame()
    {
        FirebaseAnalytics.LogEvent(STARTED_GAME, null);
    }

    public void TrackOpenStore()
    {
        FirebaseAnalytics.LogEvent(OPENED_STORE, null);
    }

    public void TrackWatchVideoReward()
    {
        FirebaseAnalytics.LogEvent(WATCHED_VIDEO, null);
    }

    public void TrackDailyQuests()
    {
        FirebaseAnalytics.LogEvent(COMPLETED_DAILY_QUESTS, null);
    }

    /// <summary>
    /// Matching is exact and case-sensitive: "male" and "female" get their own events, while
    /// "Male", an empty string or any other value logs PLAYER_GENDER_UNKNOWN.
    /// </summary>
    public void TrackPlayerGender(string _gender)
    {
        if (_gender.Equals("male"))
        {
            FirebaseAnalytics.LogEvent(PLAYER_GENDER_MALE, null);
        }
        else if (_gender.Equals("female"))
        {
            FirebaseAnalytics.LogEvent(PLAYER_GENDER_FEMALE, null);
        }
        else
        {
            FirebaseAnalytics.LogEvent(PLAYER_GENDER_UNKNOWN, null);
        }
    }

    public void TrackTutorial()
    {
        FirebaseAnalytics.LogEvent(TUTORIAL_COMPLETED, null);
    }

    /// <summary>
    /// Nested here, so callers write AnalyticsController.ForgedType; each value maps to one FORGED_
    /// event below.
    /// </summary>
    public enum ForgedType
    {
        FREE,
        GOLD,
        VIDEO,
        DIAMOND
    }
    public void TrackForgeCurrency(ForgedType _forgedType)
    {
        // A value outside the four named members, such as a cast integer, reaches no case and logs
        // nothing.
        switch (_forgedType)
        {
            case ForgedType.FREE:
                FirebaseAnalytics.LogEvent(FORGED_FREE, null);
                break;
            case ForgedType.GOLD:
                FirebaseAnalytics.LogEvent(FORGED_GOLD, null);
                break;
            case ForgedType.VIDEO:
                FirebaseAnalytics.LogEvent(FORGED_VIDEO, null);
                break;
            case ForgedType.DIAMOND:
                FirebaseAnalytics.LogEvent(FORGED_DIAMOND, null);
                break;
        }
    }

    public void TrackSelectFaction(Faction _faction)
    {
        // Each listed Faction maps to its own event; a Faction value without a case here logs
        // nothing.
        switch (_faction)
        {
            case Faction.YELLOW:
                FirebaseAnalytics.LogEvent(SELECTED_FACTION_YELLOW, null);
                break;
            case Faction.RED:
                FirebaseAnalytics.LogEvent(SELECTED_FACTION_RED, null);
                break;
            case Faction.GREEN:
                FirebaseAnalytics.LogEvent(SELECTED_FACTION_GREEN, null);
                break;
            case Faction.PURPLE:
                FirebaseAnalytics.LogEvent(SELECTED_FACTION_PURPLE, null);
                break;
            case Faction.BLUE:
                FirebaseAnalytics.LogEvent(SELECTED_FACTION_BLUE, null);
                break;
            case Faction.NEUTRAL:
                FirebaseAnalytics.LogEvent(SELECTED_FACTION_NEUTRAL, null);
                break;
        }
    }

    public void TrackMatchResult(MatchResult _matchResult)
    {
        // As with factions, a MatchResult value with no case below sends no event.
        switch (_matchResult)
        {
            case MatchResult.Draw:
                FirebaseAnalytics.LogEvent(MATCH_RESULT_DRAW, null);
                break;
            case MatchResult.Victory:
                FirebaseAnalytics.LogEvent(MATCH_RESULT_VICTORY, null);
                break;
            case MatchResult.Defeat:
                FirebaseAnalytics.LogEvent(MATCH_RESULT_DEFEAT, null);
                break;
            case MatchResult.Timeout:
                FirebaseAnalytics.LogEvent(MATCH_RESULT_TIMEOUT, null);
                break;
        }
    }

    /// <summary>
    /// The forge number is sent unchanged under the parameter key "Forge".
    /// </summary>
    public void TrackUnlockForge(int _forge)
    {
        var parameters = new Dictionary<string, object>
        {
            {"Forge", _forge}
        };
        FirebaseAnalytics.LogEvent(UNLOCKED_FORGE, parameters);
    }

    public void TrackMatchAgainst(string _opponent)
    {
        // Only the exact string "Human" counts as a human opponent; "human" or any other value is
        // logged as an AI match.
        if (_opponent.Equals("Human"))
        {
            FirebaseAnalytics.LogEvent(MATCH_OPPONENT_HUMAN, null);
        }
        else
        {
            FirebaseAnalytics.LogEvent(MATCH_OPPONENT_AI, null);
        }
    }

    public void TrackHireHero(int _heroID)
    {
        string[] heroName;
        // Stays empty when the key is missing, so the event is still sent, with an empty Hero
        // parameter.
        string finalResult = string.Empty;
        // The name is read from the localization table under a key built from the ID, e.g. ID 12
        // gives "char12_name", taking the first string stored for that key.
        if (Localization.dictionary.TryGetValue("char" + _heroID + "_name", out heroName))
        {
            finalResult = heroName[0];
        }

        var parameters = new Dictionary<string, object>
        {
            {"Hero", finalResult}
        };

        FirebaseAnalytics.LogEvent(HIRED_HERO, parameters);
    }

    /// <summary>
    /// The card ID is sent under the key "Card ID", which contains a space.
    /// </summary>
    public void TrackDestroyCards(int _cardID)
    {
        var parameters = new Dictionary<string, object>
        {
            {"Card ID", _cardID}
        };

        FirebaseAnalytics.LogEvent(DESTROYED_CARDS, parameters);
    }

    /// <summary>
    /// Video and diamond refreshes log separate events, so the two can be counted apart.
    /// </summary>
    public void TrackCaravanRefreshWithVideo()
    {
        FirebaseAnalytics.LogEvent(CARAVAN_REFRESH_VIDEO, null);
    }

    public void TrackCaravanRefreshWithDiamonds()
    {
        FirebaseAnalytics.LogEvent(CARAVAN_REFRESH_DIAMONDS, null);
    }

    #endregion
}
