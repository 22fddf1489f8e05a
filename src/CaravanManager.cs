using UnityEngine;

/// <summary>
/// Holds the model, view and controller of the caravan screen so they can reach each other.
/// </summary>
public class CaravanManager : MonoBehaviour
{
    #region Variables

    [SerializeField] CaravanModel _model;
    public CaravanModel model { get { return _model; } }

    [SerializeField] CaravanView _view;
    public CaravanView view { get { return _view; } }

    [SerializeField] CaravanController _controller;
    public CaravanController controller { get { return _controller; } }

    #endregion
}
