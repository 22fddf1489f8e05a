using UnityEngine;

/// <summary>
/// Holds the model of the main screen for its parts.
/// </summary>
public class MainScreenManager : MonoBehaviour
{
    #region Variables

    [SerializeField] MainScreenModel _model;
    public MainScreenModel model { get { return _model; } }

    #endregion
}
