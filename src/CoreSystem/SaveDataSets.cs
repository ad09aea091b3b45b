/*
 * Declares the data shapes kept in saves and options, plus small helpers for version text and
 * asset loading. Only members marked DataMember take part in DataContract serialization.
 * SystemDataSet.Save reaches the live system data through the GameDatas singleton.
 * UserSavedataAttach carries the play time that the load screen shows for each slot.
 * AssetBundleMount finishes at once, and LoadToUnMount reads straight from Resources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

namespace CoreSystem
{
    /// <summary>
    /// システムデータ（GameDatasが持つもの）
    /// </summary>
    [DataContract]
    public class SystemDataSet
    {
        [DataMember] public DataFlagSet Flg = new DataFlagSet();

        public static SystemDataSet Save
        {
            get
            {
                // Gives null when no GameDatas instance exists yet, so callers must check for null
                // before use.
                if (!GameDatas.IsInstance) return null;
                // The as cast gives null instead of throwing when sflg holds another type, and the
                // next line turns that into a null result as well.
                GameDatasData<SystemDataSet> d = GameDatas.Instance.sflg as GameDatasData<SystemDataSet>;
                return d == null ? null : d.saves;
            }
        }
    }

    /// <summary>
    /// オプションデータ
    /// </summary>
    [DataContract]
    public class OptionDataSet
    {
        /// <summary>
        /// The strings start empty rather than null, so a fresh option set can be shown as text
        /// directly, as OptionControl does.
        /// </summary>
        [DataMember] public string systemInfo = "";
        [DataMember] public string systemInfo2 = "";
        [DataMember] public int currentUserNo;
        [DataMember] public string currentUserName = "";
        [DataMember] public int newUserNo;
    }

    /// <summary>
    /// ユーザーデータの基底（各タイミングのフック）
    /// </summary>
    [DataContract]
    public abstract class UserDataSetBase<T> where T : UserDataSetBase<T>
    {
        /// <summary>
        /// Every hook does nothing by default, so a subclass overrides only the moments it needs.
        /// MoundAsset ends on its first step.
        /// </summary>
        public virtual void Awake() { }
        public virtual IEnumerator MoundAsset() { yield break; }
        public virtual void Start() { }
        public virtual void OnLoaded(bool load) { }
        public virtual void OnRestor() { }
        public virtual void OnDataReset() { }
        public virtual void OnGameStart() { }
    }

    [DataContract]
    public class DataFlagSet
    {
    }

    [DataContract]
    public class ActiveLogControl
    {
    }

    /// <summary>
    /// 情報カットインの待ち行列
    /// </summary>
    public class InformationCutinQueueDataQueue : List<string>
    {
    }

    /// <summary>
    /// バージョン情報
    /// </summary>
    public class VersionDatas
    {
        public string GetVersion()
        {
            return Application.version;
        }

        /// <summary>
        /// 追加バージョン（無ければ与えた値）
        /// </summary>
        public string GetAppendVersion(string def)
        {
            // Always returns def unchanged, so the caller's default is the result.
            return def;
        }
    }

    /// <summary>
    /// アセットの読み込み
    /// </summary>
    public static class AssetLoad
    {
        /// <summary>
        /// append*.txtを置くフォルダ
        /// </summary>
        public static string StandaloneDataPath()
        {
            return Application.dataPath;
        }

        /// <summary>
        /// Ends without yielding anything, so a coroutine that waits on it resumes at once.
        /// </summary>
        public static IEnumerator AssetBundleMount(string name)
        {
            yield break;
        }

        public static T LoadToUnMount<T>(string name) where T : UnityEngine.Object
        {
            // Resources.Load gives null when nothing of type T exists at that path under a
            // Resources folder.
            return Resources.Load<T>(name);
        }
    }
}

/// <summary>
/// セーブ情報を書き込むもの
/// </summary>
public interface ISaveInfomationBase
{
    void SetSaveInfomationData(UserSavedataAttach at, bool pt);
}

/// <summary>
/// セーブのヘッダーに付ける情報
/// </summary>
[Serializable]
[DataContract]
public class UserSavedataAttach
{
    /// <summary>
    /// Read as seconds by SaveLoadMode when it labels a slot.
    /// </summary>
    [DataMember] public long playTime;

    public UserSavedataAttach()
    {
    }

    public UserSavedataAttach(UserSavedataAttach d)
    {
        // A null source leaves playTime at 0.
        if (d != null) playTime = d.playTime;
    }
}

namespace DataSet
{
    /// <summary>
    /// ゲームデータ
    /// </summary>
    [DataContract]
    public class GameData
    {
    }
}

namespace FunctionSets
{
    public class GameLoopEvents
    {
    }

    public class GameStartEvents
    {
    }
}

/// <summary>
/// デバッグ用のプリセットの基底
/// </summary>
public abstract class DummyDataSetBase : ScriptableObject
{
    public abstract void LoadCallBack();
    public abstract void AwakeCallBack();
    public abstract void StartCallBack();
}
