/*
 * Fills the news popup once on Start from the game's news metadata: the version label, or a fixed
 * fallback when it is empty, and the body in the chosen language. Escape closes it unless
 * FirstPlay is set.
 */
using static Game.Backend.DataModels.MetaData;
using UnityEngine;

public class PopupNews : MonoBehaviour, IClosable
{
    [SerializeField] private UILabel _labelBody;
    [SerializeField] private UILabel _labelVersion;

    private void Start()
    {
        var news = LocalGameData.MetaData.GameNewsMetadata;

        _labelVersion.text = string.IsNullOrEmpty(news.Version) ? "v 1.0" : news.Version;

        if(news.Descriptions != null)
        {
            // The first description is saved locally whatever the language. The switch takes index
            // 0 as English, 1 Portuguese, 2 Spanish and 3 Russian; for any other language the
            // label keeps its prefab text.
            LocalSaveData.LocalData.NewsDescription = news.Descriptions[0];
            
            switch (LocalSaveData.LocalData.ChosenLanguage)
            {
                case "English":
                    _labelBody.text = news.Descriptions[0];
                    break;
                case "Portuguese-BR":
                    _labelBody.text = news.Descriptions[1];
                    break;
                case "Espanol-ES":
                    _labelBody.text = news.Descriptions[2];
                    break;
                case "Russian":
                    _labelBody.text = news.Descriptions[3];
                    break;
            }
        }
        else
        {
            // With no descriptions at all, the localized no-news text is shown instead.
            _labelBody.text = LocalizationManager.GetKeys(LangKeys.NoNews);
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)
            && !LocalGameData.GeneralData.FirstPlay)
        {
            ClosePopup();
        }
    }

    public void ClosePopup()
    {
        Modals.ClosePopup(gameObject);
    }
}
