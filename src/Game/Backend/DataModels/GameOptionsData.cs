/*
 * Plain serializable container for audio volumes, the battery, notification and shadow toggles,
 * and the chosen language string, which starts non-null.
 */
using System;
using UnityEngine;

namespace Game.Backend.DataModels
{
    [Serializable]
    public class GameOptionsData
    {
        public Single SfxVolume;
        public Single MusicVolume;
        public Boolean CanSaveBattery;
        public Boolean CanNotify;
        public Boolean CanShowShadows;
        public String ChosenLanguage = String.Empty;

        public GameOptionsData()
        {

        }
    }
}
