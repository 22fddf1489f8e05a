using UnityEngine;

/// <summary>
/// Holds the model of the main screen for its parts and starts the screen when the scene opens.
/// </summary>
public class MainScreenManager : MonoBehaviour
{
    #region Variables

    [SerializeField] MainScreenModel _model;
    public MainScreenModel model { get { return _model; } }

    [SerializeField] MainScreenViewController _view;

    #endregion

    private void Start()
    {
        _view.StartMainScreen();
    }
}
