/*
 * Generic wrapper used as the system data set: one serializable object of type T, which can be
 * saved as a JSON file or in PlayerPrefs under a given name. A second, obsolete base class keeps
 * one shared T per closed generic type.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.Diagnostics;

namespace CoreSystem
{
    [DataContract]
    public class GameDatasData<T> : IGameDataSystem where T : class, new()
    {
        [DataMember]
        public T saves;

        /// <summary>
        /// Replaces saves with the object read from the named JSON save.
        /// </summary>
        public void LoadData(string name)
        {
            saves = BinaryLoad.ReadToJsonSave<T>(name);
        }

        public void SaveData(string name)
        {
            SaveData(name, false);
        }
        public void SaveData(string name, bool d)
        {
            BinaryLoad.WriteToJsonSave(saves, name);
        }

        /// <summary>
        /// Uses the name as the PlayerPrefs key.
        /// </summary>
        public void SaveDataPf(string name, bool d)
        {
                BinaryLoad.SetPlayerPrefs(name, saves);
        }

        public void LoadDataPf(string name)
        {
            saves = BinaryLoad.GetPlayerPrefs(name, saves);
        }

        /// <summary>
        /// Calls to this method are compiled in only when UNITY_EDITOR is defined. Even then it
        /// dumps only when d is true.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        public void ToDumpJson(string name, bool d)
        {
            if (d)
            {
                BinaryLoad.DumpJson(saves, name);
            }
        }

    }

    /// <summary>
    /// The static _saveSet is separate for each T, so every closed generic type has its own shared
    /// object.
    /// </summary>
    [System.Obsolete]
    [DataContract]
    public abstract class InstancedDataSet<T> where T : class, new()
    {
        [IgnoreDataMember]
        static T _saveSet;

        [IgnoreDataMember]
        public static T Save { get { return _saveSet; } }

        /// <summary>
        /// Creates the object on first access. Save returns null until this or SetSaveSet has run.
        /// </summary>
        public static T GetSaveSet()
        {
            if (_saveSet == null)
            {
                _saveSet = new T();
            }
            return _saveSet;
        }

        public static void SetSaveSet(T o)
        {
            _saveSet = o;
        }

    }

}
