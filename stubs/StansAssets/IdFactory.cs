// Stand-in for Stan's Assets' SA.Common.Util.IdFactory: increasing ids kept in PlayerPrefs.
using UnityEngine;

namespace SA.Common.Util
{
    /// <summary>NextId gives 1, 2, 3, ...; the last id is saved so ids stay unique across sessions.</summary>
    public static class IdFactory
    {
        private const string Key = "SA.Common.Util.IdFactory.LastId";

        public static int NextId
        {
            get
            {
                int id = PlayerPrefs.GetInt(Key, 0) + 1;
                PlayerPrefs.SetInt(Key, id);
                return id;
            }
        }
    }
}
