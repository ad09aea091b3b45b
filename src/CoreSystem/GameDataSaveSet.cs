/*
 * Holds one user save as a header and four data sections and stores it as JSON through BinaryLoad.
 * Initialize makes the single Instance and fills it with fresh sections. LoadData and Restor
 * replace the sections on that same object through Set rather than swapping Instance, so code that
 * reads Instance sees the new data. Stor keeps a snapshot that Restor brings back later.
 */
using System;
using System.Runtime.Serialization;
using CoreSystem.AdvSystem;
using CoreSystem.RootManager;

namespace CoreSystem
{
    /// <summary>
    /// システムデータの読み書き
    /// </summary>
    public interface IGameDataSystem
    {
        void LoadData(string name);
        void SaveData(string name, bool d);
    }

    /// <summary>
    /// ユーザーデータの読み書き
    /// </summary>
    public interface IGameDataValue
    {
        void Start();
        void Loaded(bool load);
        void SetSaveInfomationData(UserSavedataAttach at, bool pt);
        void SetAttach(string productName, UserSavedataAttach at, byte[] image);
        void SaveData(string path);
        void LoadData(string path);
        object GetAttach();
        object GetSaveDataAttach(string path);
        object GetSaveDataAttachNew();
        void Stor();
        void Restor();
        void ClearFlags();
    }

    /// <summary>
    /// ユーザーセーブデータ一式（ヘッダーと本体）
    /// </summary>
    [DataContract]
    public class GameDataSaveSet : IGameDataValue
    {
        public static GameDataSaveSet Instance { get; private set; }

        [DataMember] public GameDataSaveSetHeader header;
        [DataMember] public UserDataSet userDataSet;
        [DataMember] public UserControlDataSet userControlDataSet;
        [DataMember] public AdvDataControlUser advDataControlUser;
        [DataMember] public RootManagerSaveSet rootManagerSaveSet;

        /// <summary>
        /// The snapshot made by Stor; it has no DataMember, so it is never written into a save.
        /// </summary>
        private GameDataSaveSet _stor;

        /// <summary>
        /// 新しいユーザーデータでインスタンスを作る
        /// </summary>
        public static void Initialize()
        {
            // Each call makes a new Instance, dropping any earlier one and its snapshot.
            Instance = new GameDataSaveSet();
            Instance.Start();
        }

        public void Start()
        {
            // Fresh sections are built in a temporary set and copied in through Set, the same path
            // loading uses.
            Set(new GameDataSaveSet
            {
                header = new GameDataSaveSetHeader { attache = new UserSavedataAttach() },
                userDataSet = new UserDataSet(),
                userControlDataSet = new UserControlDataSet(),
                advDataControlUser = new AdvDataControlUser(),
                rootManagerSaveSet = new RootManagerSaveSet()
            });
            // The user data is woken and then started, in that order, as a new game needs.
            userDataSet.Awake();
            userDataSet.Start();
        }

        private void Set(GameDataSaveSet d)
        {
            // Copies the section references only; _stor is left as it was.
            header = d.header;
            userDataSet = d.userDataSet;
            userControlDataSet = d.userControlDataSet;
            advDataControlUser = d.advDataControlUser;
            rootManagerSaveSet = d.rootManagerSaveSet;
        }

        public void Loaded(bool load)
        {
            userDataSet.OnLoaded(load);
        }

        /// <summary>
        /// プレイ時間（これまでの時間＋開始からの秒数）をセットする
        /// </summary>
        public void SetSaveInfomationData(UserSavedataAttach at, bool pt)
        {
            // Adds whole seconds since start to the stored total: a total of 3600 with 90.7
            // seconds since start gives 3690, the fraction dropped by the cast.
            at.playTime = GameDatas.gamePlayTimes + (long)(DateTime.Now - GameDatas.startPlayTimes).TotalSeconds;
            new SaveInfomation().SetSaveInfomationData(at, pt);
        }

        public void SetAttach(string productName, UserSavedataAttach at, byte[] image)
        {
            header.productName = productName;
            // Stores a new object built from at instead of at itself.
            header.attache = new UserSavedataAttach(at);
            header.image = image;
        }

        public void SaveData(string path)
        {
            // Json.NET follows the DataContract attributes here, so only the five DataMember
            // sections are written.
            BinaryLoad.WriteToJsonSave(this, path);
        }

        public void LoadData(string path)
        {
            // A missing or unreadable save throws from ReadToJsonSave before Set runs, so the
            // current sections stay as they were.
            Set(BinaryLoad.ReadToJsonSave<GameDataSaveSet>(path));
        }

        public object GetAttach()
        {
            return header.attache;
        }

        /// <summary>
        /// セーブのヘッダーを読む（無いか読めなければnull）
        /// </summary>
        public object GetSaveDataAttach(string path)
        {
            try
            {
                // Reads the whole save just to take its header; any failure, including a missing
                // file, bad JSON or a null header, gives null.
                GameDataSaveSetHeader h = BinaryLoad.ReadToJsonSave<GameDataSaveSet>(path).header;
                return new GameDatas.SaveLoadAttach(h.attache, h.image);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public object GetSaveDataAttachNew()
        {
            return new GameDatas.SaveLoadAttach(header.attache, header.image);
        }

        public void Stor()
        {
            _stor = GameDatas.CloneObject(this);
        }

        public void Restor()
        {
            // Without an earlier Stor nothing changes and OnRestor is not called.
            if (_stor == null) return;
            Set(GameDatas.CloneObject(_stor));
            userDataSet.OnRestor();
        }

        public void ClearFlags()
        {
            // Only the flag set is replaced; the other sections stay, and the user data is then
            // told to reset.
            userControlDataSet.Flg = new DataFlagSet();
            userDataSet.OnDataReset();
        }
    }
}
