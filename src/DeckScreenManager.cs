/*
 * Holds the serialized links to the deck screen's model, view and controller, which reach each
 * other through the manager property.
 */
using UnityEngine;

public class DeckScreenManager : MonoBehaviour
{
    #region Variables

    [SerializeField]
    DeckScreenModel _model;
    public DeckScreenModel model
    {
        get { return _model; }
    }

    [SerializeField]
    DeckScreenView _view;
    public DeckScreenView view
    {
        get { return _view; }
    }

    [SerializeField]
    DeckScreenController _controller;
    public DeckScreenController controller
    {
        get { return _controller; }
    }

    #endregion
}
