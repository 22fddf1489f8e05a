using System;
using UnityEngine;

/// <summary>
/// Match state machine.
/// </summary>
public class MatchFSM : MonoBehaviour
{
    /// <summary>
    /// Raised when an opponent has been found.
    /// </summary>
    public event Action onPreMatch;

    /// <summary>
    /// Raised when the match begins.
    /// </summary>
    public event Action onStartMatch;
}
