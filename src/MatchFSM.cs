using System;
using UnityEngine;

/// <summary>
/// Match state machine: waits for both table seats, then raises onPreMatch and, on the next frame,
/// onStartMatch; it waits again once a seat is emptied.
/// </summary>
public class MatchFSM : MonoBehaviour
{
    #region Variables

    public enum MatchState
    {
        WaitingPlayers,
        PreMatch,
        Match
    }

    /// <summary>
    /// Raised when an opponent has been found.
    /// </summary>
    public event Action onPreMatch;

    /// <summary>
    /// Raised when the match begins.
    /// </summary>
    public event Action onStartMatch;

    [SerializeField] private MatchState state;

    private TableController tableController;

    public MatchState State { get { return state; } }

    #endregion

    #region Unity Methods

    private void Awake()
    {
        tableController = FindObjectOfType<TableController>();
    }

    // Polled here rather than raised from AddPlayer, so the AllocatePlayer that took the seat has
    // also set the player's user id and ranking when the events run.
    private void Update()
    {
        if (tableController.T1Player == null || tableController.T2Player == null)
        {
            state = MatchState.WaitingPlayers;
        }
        else if (state == MatchState.WaitingPlayers)
        {
            state = MatchState.PreMatch;
            if (onPreMatch != null)
            {
                onPreMatch();
            }
        }
        else if (state == MatchState.PreMatch)
        {
            state = MatchState.Match;
            if (onStartMatch != null)
            {
                onStartMatch();
            }
        }
    }

    #endregion
}
