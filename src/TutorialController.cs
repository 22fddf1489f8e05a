using UnityEngine;

/// <summary>
/// Tutorial state machine: parts made of steps.
/// </summary>
public class TutorialController : TutorialElement
{
    #region Variables

    [SerializeField] private int currentTutorialPart;

    public int CurrentTutorialPart { get { return currentTutorialPart; } }

    #endregion

    /// <summary>
    /// Advances one step of the current part.
    /// </summary>
    public void Step()
    {
    }

    public void ChangeTutorialPart()
    {
    }
}
