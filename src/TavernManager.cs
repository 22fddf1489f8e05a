using UnityEngine;

/// <summary>
/// Holds the controller of the tavern screen for its parts.
/// </summary>
public class TavernManager : MonoBehaviour
{
    #region Variables

    [SerializeField] TavernController _controller;
    public TavernController controller { get { return _controller; } }

    #endregion
}
