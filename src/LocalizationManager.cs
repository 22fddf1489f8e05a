/*
 * Looks up localized text using the enum key's name as the lookup key.
 */
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
    #region Public Methods

    public static string GetKeys(LangKeys key)
    {
        return Localization.Get(key.ToString(), true);
    }

    #endregion
}
