using UnityEngine;

namespace BrataRen.Framework.Services.Database
{
    /// <summary>
    /// Keeps the stored flags in PlayerPrefs, as 1 for true and 0 for false.
    /// </summary>
    public class PlayerPrefsDataStore : IDataStore
    {
        public bool GetBool(string key)
        {
            return PlayerPrefs.GetInt(key) == 1;
        }

        public void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }
    }
}
