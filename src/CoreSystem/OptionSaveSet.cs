/*
 * Keeps the game options in one static OptionDataSet, which PlayerPrefs saves and loads under a
 * name that the caller supplies.
 */
using System.Runtime.Serialization;
using UnityEngine;

namespace CoreSystem
{
    [DataContract]
    public class OptionSaveSet
    {
        [IgnoreDataMember]
        public static OptionDataSet Save;

        /// <summary>
        /// Each new instance replaces the static Save with a fresh OptionDataSet.
        /// </summary>
        public OptionSaveSet()
        {
            Save = new OptionDataSet();
        }

        public void SaveDataPf(string name, bool d)
        {
                BinaryLoad.SetPlayerPrefs(name, Save);
        }

        public void LoadDataPf(string name)
        {
                Save = BinaryLoad.GetPlayerPrefs(name, Save);
        }

    }
}
