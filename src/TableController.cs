using UnityEngine;

/// <summary>
/// Match table: the two player seats and the match mode.
/// </summary>
public class TableController : MonoBehaviour
{
    #region Variables

    public GameMode gameMode;

    [SerializeField] private GuildPlayer t1Player;
    [SerializeField] private GuildPlayer t2Player;
    [SerializeField] private bool iaOpponent;

    public GuildPlayer T1Player { get { return t1Player; } }

    public GuildPlayer T2Player { get { return t2Player; } }

    /// <summary>
    /// True when the opponent is the computer.
    /// </summary>
    public bool IAOpponent
    {
        get { return iaOpponent; }
        set { iaOpponent = value; }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Seats a player; tableSlot -1 means the first free seat.
    /// </summary>
    public void AddPlayer(GuildPlayer player, int tableSlot)
    {
        if (tableSlot == -1)
        {
            tableSlot = t1Player == null ? 0 : 1;
        }

        if (tableSlot == 0)
        {
            t1Player = player;
        }
        else
        {
            t2Player = player;
        }
    }

    /// <summary>
    /// Empties both seats.
    /// </summary>
    public void CancelMatch()
    {
        t1Player = null;
        t2Player = null;
    }

    #endregion
}
