using UnityEngine;

public class CardDescriptionHandler : MonoBehaviour {

    GameObject lastInfoButton;

    /// <summary>
    /// Shows the info button.
    /// </summary>
    /// <param name="_deactivate">True if you want to deactivate the last active info button.</param>
    /// <param name="_infoButton">Info button.</param>
    public void ShowInfoButton(GameObject _infoButton, bool _deactivate)
    {

        if (_deactivate)
        {
            if (lastInfoButton != null)
            {
                lastInfoButton.SetActive(false);
            }
        }
        else
        {
            _infoButton.SetActive(true);

            // Re-showing the same button must not hide it again.
            if (lastInfoButton != null && lastInfoButton != _infoButton)
            {
                lastInfoButton.SetActive(false);
            }

            lastInfoButton = _infoButton;
        }
    }


}
