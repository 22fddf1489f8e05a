using UnityEngine;

/// <summary>
/// Main-screen data: the scene of each scene button and the backend login component.
/// </summary>
public class MainScreenModel : MainScreenElement
{
    #region Variables

    [SerializeField] private string[] sceneNames;
    [SerializeField] private GameSparksConnectionHandler gameSparksConnection;

    /// <summary>
    /// Scene opened by each scene button, by index; "" opens the quests popup.
    /// </summary>
    public string[] SceneNames { get { return sceneNames; } }

    public GameSparksConnectionHandler GameSparksConnection { get { return gameSparksConnection; } }

    #endregion
}
