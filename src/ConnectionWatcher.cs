/*
 * Sends the player back through the Loading scene when the Photon connection is lost, checked once
 * at Start and again on each disconnect callback.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ConnectionWatcher : Photon.MonoBehaviour
{
    #region Main Methods

    void Start()
    {
        // Only Disconnected and Disconnecting trigger a scene change; other states that are not
        // connected are left alone.
        if (!PhotonNetwork.connected)
        {
            Debug.Log("ConnectionWatcher.Start(): Photon not connected");
            switch (PhotonNetwork.connectionState)
            {
                case ConnectionState.Disconnected:
                case ConnectionState.Disconnecting:
                    Debug.Log("ConnectionWatcher.Start(): Disconnected from photon!");
                    ChangeScene();
                    break;
                default:
                    Debug.Log(string.Format("ConnectionWatcher.Start(): State is {0}, nothing to be done.", PhotonNetwork.connectionState));
                    break;
            }
        }
    }

    void OnDisconnectedFromPhoton()
    {
        StoreModal storeModal = FindObjectOfType<StoreModal>();
        // No scene change while an active StoreModal is open.
        if (storeModal == null || !storeModal.gameObject.activeSelf)
        {
            Debug.Log("ConnectionWatcher.OnDisconnectedFromPhoton()");
            ChangeScene();
        }
    }

    void OnLeftLobby()
    {

    }

    #endregion

    #region Core Methods

    private void ChangeScene()
    {
        // On first play the tutorial manager is destroyed and Loading is opened directly;
        // otherwise SceneLoader sends the player to MainScreen and the intro may show again.
        if (LocalGameData.GeneralData.FirstPlay)
        {
            var tutorialManager = FindObjectOfType<TutorialManager>();
            if (tutorialManager != null)
            {
                Destroy(tutorialManager.gameObject);
            }
            SceneManager.LoadScene(SceneLoader.sceneLoading);
        }
        else
        {
            SceneLoader.Load(SceneLoader.sceneLoading);
            MainScreenViewController.canShowIntro = true;
        }
    }

    #endregion
}
