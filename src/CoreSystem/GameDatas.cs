/*
 * Central store for save data, reached through one lazily created instance. It holds three parts:
 * the option set kept in PlayerPrefs, the system data set (sflg) saved to systemdata.dat, and the
 * per-save user data set (flg). It also keeps a table of 150 save slots, each with its attachment
 * and thumbnail. The usual order is GetInstance, then GameDatasInit, then SaveloadUserCheckAll to
 * fill the slot table. After that, SaveUserDatas and LoadUserDatas work by slot number, and
 * LoadProcess, loadProcessStart or RecallProcess hand control to RootManager. Play time is tracked
 * through the static fields startPlayTimes and gamePlayTimes, which are reset from the attachment
 * whenever a save is loaded.
 */
using UnityEngine;
using System.Collections.Generic;

//for process
using CoreSystem.RootManager;
using System;
using System.IO;
using System.Runtime.Serialization;

namespace CoreSystem
{
    public class GameDatas
    {
        static GameDatas _instance = null;
        public static GameDatas Instance
        {
            get { return _instance; }
        }

        public static bool IsInstance
        {
            get { return _instance != null; }
        }

        /// <summary>
        /// Created in the constructor. Its construction also replaces the static
        /// OptionSaveSet.Save.
        /// </summary>
        public OptionSaveSet optionflg = null;
        public IGameDataSystem sflg = null;
        public IGameDataValue flg = null;
        /// <summary>
        /// Metadata written into every user save and replaced from the file when a save is loaded.
        /// Its playTime seeds gamePlayTimes.
        /// </summary>
        private UserSavedataAttach _savedataAttach = new UserSavedataAttach();

        /// <summary>
        /// Both paths are filled in by the constructor through BinaryLoad.GetSavePath.
        /// </summary>
        public string fileName = "";       //Load:System Data
        public string optionfileName = "";

        /// <summary>
        /// Keyed by a type's simple name. GetExtDatas expects the value stored under that key to be
        /// a List of that type.
        /// </summary>
        private Dictionary<string, object> _extData = null;
        public Dictionary<string, object> extData { get { return _extData; } }

        /// <summary>
        /// One slot entry pairs the save's attachment object with its thumbnail bytes.
        /// </summary>
        public class SaveLoadAttach
        {
            public object datas;
            public byte[] image;
            public SaveLoadAttach(object d,byte[] i)
            {
                datas =d;
                image =i;
            }
        }
        /// <summary>
        /// Indexed by slot number from 0 to 149. An entry stays null until a scan or a save fills
        /// that slot.
        /// </summary>
        private SaveLoadAttach[] _savedataList = null;
        public SaveLoadAttach[] savedataList{get{return _savedataList;}}

        /// <summary>
        /// Set to true by LoadProcess, loadProcessStart and RecallProcess.
        /// </summary>
        public static bool isLoaded = false;

        /// <summary>
        /// Session start time, reset whenever a save's attachment is applied. gamePlayTimes holds
        /// the play time stored in that attachment.
        /// </summary>
        public static System.DateTime startPlayTimes;
        public static long gamePlayTimes;

        /// <summary>
        /// Slots 1 to 100 are tracked as the current user slot in OptionSaveSet. Slot 0 and slots
        /// above 100 are written and read without changing that choice.
        /// </summary>
        int m_SaveDataAuto = 100;

        public string systemVersion = "2.7.0";
        public  string gameVersion; 
        public  string patchVersion; 
        public string AppendVersion = "";
        /// <summary>
        /// GetAppendToken reads this list. LoadAppendFile returns a list but does not store it
        /// here.
        /// </summary>
        public List<Dictionary<string, string>> appendDatas;

        ~GameDatas()
        {
            _instance = null;
        }

        /// <summary>
        /// The first read creates the PlayerPrefs key with level 0, so later reads always find it.
        /// </summary>
        public static int debugLevel
        {
            get
            {
                string ky = "DummyDataEditorData_Name_debugLevel";
                if (PlayerPrefs.HasKey(ky) == false)
                {
                    PlayerPrefs.SetInt(ky, 0);
                }
                
                return PlayerPrefs.GetInt(ky);
            }

            set
            { 
                PlayerPrefs.SetInt("DummyDataEditorData_Name_debugLevel", value);
            }
        }

        /// <summary>
        /// Each read builds a new array from the PlayerPrefs string, 24 entries when the key is
        /// new. Changing an element of the result stores nothing. Use SetDebugSwitch or
        /// SetDebugSwitchReverse to persist a change.
        /// </summary>
        public static bool[] debugSwitch{
            get
            { 
                string ky = "DummyDataEditorData_Name_debugSwitchs";
                bool[] fg = new bool[24];

                if (PlayerPrefs.HasKey(ky))
                {
                    fg = PlayerPrefs.GetString(ky).ToBools();
                }else{
                   PlayerPrefs.SetString(ky, fg.SetBools());
                }
                return fg;
            }
        }

       /// <summary>
       /// Reads the stored switches, changes index n and writes the whole array back. n must be
       /// within the stored array, which has 0 to 23 on first use.
       /// </summary>
       public static void SetDebugSwitch(int n, bool b)
        {
            string ky = "DummyDataEditorData_Name_debugSwitchs";
            bool[] fg = new bool[24];
            if(PlayerPrefs.HasKey(ky))
            {
                fg = PlayerPrefs.GetString(ky).ToBools();  
            }
            fg[n] = b;       
            
            PlayerPrefs.SetString(ky,  fg.SetBools());  
        }
       /// <summary>
       /// Same read, change and write pattern as SetDebugSwitch, but it flips the current value of
       /// switch n.
       /// </summary>
       public static void SetDebugSwitchReverse(int n)
        {
            string ky = "DummyDataEditorData_Name_debugSwitchs";
            bool[] fg = new bool[24];
            if(PlayerPrefs.HasKey(ky))
            {
                fg = PlayerPrefs.GetString(ky).ToBools();  
            }
            fg[n] = !fg[n];       
            
            PlayerPrefs.SetString(ky,  fg.SetBools());  
        }

        /// <summary>
        /// Sets the save paths and creates the save directory before anything is loaded. It keeps
        /// the two data sets it is given and sizes the slot table to 150. It also takes the game
        /// version and append version from VersionDatas.
        /// </summary>
        public GameDatas(IGameDataSystem sfg,IGameDataValue fg)
        {
            _extData = new Dictionary<string, object>();
            for (int i = 0; i < debugSwitch.Length; i ++)
            {
                debugSwitch[i] = false;
            }

            fileName = BinaryLoad.GetSavePath("systemdata.dat"); 
            optionfileName = BinaryLoad.GetSavePath("system.dat");
            BinaryLoad.CreateSaveDirectory();
            optionflg = new OptionSaveSet();
            sflg = sfg;
            flg = fg;
            startPlayTimes = System.DateTime.Now;
            _savedataList = new SaveLoadAttach[150];
			var version = new VersionDatas();
			gameVersion = version.GetVersion();
			AppendVersion = version.GetAppendVersion(AppendVersion);

            CDebug.Logx(CDEnum.DATA, "GameDatas.Create instance");
        }

        public void SetSFlg(IGameDataSystem sfg)
        {
            sflg = sfg;
        }
        public void SetFlg(IGameDataValue fg)
        {
            flg = fg;
        }

        /// <summary>
        /// Reads a text file from StreamingAssets. It returns "" when the file does not exist.
        /// </summary>
        public string LoadVersionFile(string file)
        {
            string fullPath = Application.streamingAssetsPath + "/" + file;
            if (!File.Exists(fullPath))
            {
                return "";
            }
            return File.ReadAllText(fullPath);
        }

       /// <summary>
       /// Gathers every .txt file under the standalone data path, in any subfolder, whose file name
       /// contains "append". Each file becomes one dictionary. Every non-empty line is split at
       /// ':', the first piece is the key and the second is the value, so "title:Extra:1" stores
       /// title mapped to Extra.
       /// </summary>
       public List<Dictionary<string, string>> LoadAppendFile()
        {
            string[] lines = null;
            List<Dictionary<string,string>> dats = new List<Dictionary<string, string>>();
            DirectoryInfo raw = new DirectoryInfo(AssetLoad.StandaloneDataPath());
            FileInfo[] info = raw.GetFiles("*.txt", SearchOption.AllDirectories);
            for(int i=0;i < info.Length;i++)
            {
                if(info[i].Name.IndexOf("append") != -1)
                {
                    lines =  File.ReadAllLines(info[i].FullName);
                    Dictionary<string,string> pp = new Dictionary<string, string>();
                    foreach(string sp in lines)
                    {
                        if(string.IsNullOrEmpty(sp)) continue;
                        var kp = sp.Split(':');
                        pp.Add(kp[0], kp[1]); 
                    }
                    dats.Add(pp);
                    CDebug.Logx(CDEnum.DATA, "GameDatas.LoadAppendFile({0}) = {1}", dats.Count, info[i].Name);}
            }
            return dats;
        }


        /// <summary>
        /// Collects the value for token from every append dictionary that has it, in list order.
        /// Dictionaries without the token add nothing.
        /// </summary>
        public string[] GetAppendToken(string token)
        {
            List<string> dats = new List<string>();
            foreach(Dictionary<string,string> pp in appendDatas)
            {
                if(         pp.ContainsKey(token) )
                {
                    
                    dats.Add(pp[token]);
                }
            }
            return dats.ToArray();
        }


       /// <summary>
       /// True once patchVersion holds any non-empty text.
       /// </summary>
       public bool isPatch()
       {
           return !string.IsNullOrEmpty(patchVersion);
       }

        /// <summary>
        /// Does nothing outside play mode. It loads the options from PlayerPrefs first, then the
        /// system data file. If that file is missing, or loading it throws, the current sflg
        /// contents are written out so that the next start finds a readable file.
        /// </summary>
        public void GameDatasInit()
        {
            if (!Application.isPlaying) return;

            optionflg.LoadDataPf("GameSystemOptionDataSet");

            if (BinaryLoad.CheckData(fileName))
            {
                try
                {
                    sflg.LoadData(fileName);
                    CDebug.Logx(CDEnum.DATA, "GameDatas.loadSystemdatas = {0}", sflg);
                }catch(Exception e)
                {
                    sflg.SaveData(fileName,false);
                    CDebug.Logx(CDEnum.DATA, "GameDatas.破損もしくは仕様差異のため再生成します.sflg = {0}", e);
                }
            }
            else
            {
                sflg.SaveData(fileName, false);
                CDebug.Logx(CDEnum.DATA, "GameDatas.NewloadSystemdatas = {0}", sflg);
            }

        }

        /// <summary>
        /// Creates the instance only on the first call. Later calls return it and ignore their
        /// arguments.
        /// </summary>
        public static GameDatas GetInstance(IGameDataSystem sfg, IGameDataValue fg)
        {
            if (_instance == null)
            {
                _instance = new GameDatas(sfg, fg);
            }

            return _instance;
        }

        /// <summary>
        /// Needs an earlier GetInstance call. Without one it returns null and resets nothing.
        /// </summary>
        public static GameDatas GetInstanceStart()
        {
            if (_instance != null)
            {
                _instance.flg.Start();
                _instance.flg.Loaded(false);
            }
            return _instance;
        }

        /// <summary>
        /// Returns null when nothing is stored under T's name, or when the stored object is not a
        /// List of T.
        /// </summary>
        public List<T> GetExtDatas<T>() where T : class
        {
            string key = typeof(T).Name;

            if (_extData.ContainsKey(key))
            {
                return _extData[key] as List<T>;
            }

            return null;
        }

        /// <summary>
        /// systemInfo2 is rebuilt on every call. systemInfo is set only while it is empty, so it
        /// keeps the first environment that was recorded.
        /// </summary>
        public void SetSystemInfo()
        {
            OptionSaveSet.Save.systemInfo2 = string.Format("Version {0} {1} {2} {3}/{4}MB {5}x{6}@{7}Hz",
                            systemVersion,
                            SystemInfo.operatingSystem,
                            SystemInfo.graphicsDeviceType,
                            SystemInfo.graphicsDeviceName,
                            SystemInfo.graphicsMemorySize,
                            FullScreenSet.currentWidth,
                            FullScreenSet.currentHeight,
                            FullScreenSet.currentRateRatio);

            if (string.IsNullOrEmpty(OptionSaveSet.Save.systemInfo))
            {
                OptionSaveSet.Save.systemInfo = OptionSaveSet.Save.systemInfo2;
            }
        }

        /// <summary>
        /// Refreshes the system info strings before writing the options, so the saved copy carries
        /// the current screen and device values.
        /// </summary>
        public void SaveFlagSystems()
        {
            SetSystemInfo();
            optionflg.SaveDataPf("GameSystemOptionDataSet", false);

        }

        public void SaveFlagSystemDatas()
        {
            sflg.SaveData(fileName, false);
        }

        public void SaveSystemDatas()
        {
            SaveFlagSystems();
            SaveFlagSystemDatas();
            CDebug.Logx(CDEnum.DATA, "GameDatas.saveSystemdatas= {0}/{1}", optionflg, sflg);

        }

        public void SaveOptionDatas()
        {
            SaveFlagSystems();
            CDebug.Logx(CDEnum.DATA, "GameDatas.saveSystemdatas = {0}", optionflg);

        }



        public void snapUserSavedatas()
        {
        }

        /// <summary>
        /// Uses the bundled auto-save image named after the slot, for example
        /// thumsave/autosaveimage_3.jpg for slot 3.
        /// </summary>
        public void SaveUserDatasCall(int n)
        {
            SaveUserDatasCall(n, "thumsave/autosaveimage_" + n.ToString() + ".jpg");
        }

        /// <summary>
        /// Saves the slot with the TextAsset bytes as its thumbnail. It then refreshes that slot's
        /// table entry and writes the options and system data.
        /// </summary>
        public void SaveUserDatasCall(int n, string file)
        {
            TextAsset s = Resources.Load<TextAsset>(file);
            SaveUserDatas(n, s.bytes);
            saveloadUserCheckAdd(n);
            SaveSystemDatas();
        }

        public void SaveUserDatasCallTexture2D(int n, string file)
        {
            SaveUserDatas(n, Resources.Load<Texture2D>(file));
            saveloadUserCheckAdd(n);
            SaveSystemDatas();
        }

        /// <summary>
        /// Writes to an explicit path. The slot table and the current user slot in OptionSaveSet
        /// are left unchanged.
        /// </summary>
        public void SaveUserDatas(string path, Texture2D sp)
        {
            byte[] tx = null;
            if (sp != null)
            {
                tx = sp.EncodeToJPG();
            }
            // The save information and the attachment, stamped with Application.productName, must
            // be set on flg before SaveData so that they are written with it. CheckSaveUnique
            // compares against that same name.
            flg.SetSaveInfomationData(_savedataAttach,false);
            flg.SetAttach(Application.productName, _savedataAttach, tx);
            flg.SaveData(path);
            CDebug.Sys("GameDatas.saveUserDatas = {0}", flg);

        }

        public void SaveUserDatas(int n, Texture2D sp)
        {
            byte[] tx = null;
            if (sp != null)
            {
                tx = sp.EncodeToJPG();
            }

            SaveUserDatas(n, tx);

        }

        /// <summary>
        /// Thumbnail bytes may be null. The path always comes from BinaryLoad.GetSaveUserPath(n).
        /// </summary>
        public void SaveUserDatas(int n, byte[] sp)
        {
            flg.SetSaveInfomationData(_savedataAttach,false);
            flg.SetAttach(Application.productName, _savedataAttach, sp);

            // For example, n = 5 sets currentUserNo and newUserNo to 5 and saves to that slot's
            // path. n = 0 or n = 120 saves without changing either value.
            if (n > m_SaveDataAuto || n == 0)
            {
                string path = BinaryLoad.GetSaveUserPath(n);
                flg.SaveData(path);
            }
            else
            {
                OptionSaveSet.Save.currentUserNo = n;
                OptionSaveSet.Save.currentUserName = BinaryLoad.GetSaveUserPath(OptionSaveSet.Save.currentUserNo);
                OptionSaveSet.Save.newUserNo = OptionSaveSet.Save.currentUserNo;

                flg.SaveData(OptionSaveSet.Save.currentUserName);
            }
            CDebug.Logx(CDEnum.DATA, "GameDatas.saveUserDatas = {0}", flg);
        }

        /// <summary>
        /// Does nothing if the file fails BinaryLoad.CheckData. Otherwise it loads flg, marks it as
        /// loaded and applies the file's attachment.
        /// </summary>
        public void LoadUserDatas(string fn)
        {
            CDebug.Logx(CDEnum.DATA, "GameDatas.load = {0}", fn);

            if (BinaryLoad.CheckData(fn))
            {
                flg.LoadData(fn);
                flg.Loaded(true);
                SetUserDataAttach(fn);
                CDebug.Logx(CDEnum.DATA, "GameDatas.loadUserDatas = {0}:{1}", fn, flg);
            }
        }

        public void LoadUserDatas(int n)
        {
            string fn = BinaryLoad.GetSaveUserPath(n);
            CDebug.Logx(CDEnum.DATA, "GameDatas.load = {0}", fn);

            if (BinaryLoad.CheckData(fn))
            {
                // Uses the same slot range as SaveUserDatas. Only slots 1 to 100 become the
                // current user slot.
                if (n <= m_SaveDataAuto && n != 0)
                {
                    OptionSaveSet.Save.currentUserNo = n;
                    OptionSaveSet.Save.currentUserName = fn;
                }
                flg.LoadData(fn);
                flg.Loaded(true);
                SetUserDataAttach(fn);
                CDebug.Logx(CDEnum.DATA, "GameDatas.loadUserDatas = {0} = {1}", fn, flg);
            }
        }

        /// <summary>
        /// Takes the attachment from the data already in flg and restarts the session clock. It
        /// also sets gamePlayTimes from the attachment's stored play time.
        /// </summary>
        public void SetUserDataAttach()
        {
            _savedataAttach = ((UserSavedataAttach)flg.GetAttach());
            startPlayTimes = System.DateTime.Now;
            gamePlayTimes = _savedataAttach.playTime;
            CDebug.Logx(CDEnum.DATA, "GameDatas._savedataAttach.playTime = {0}", _savedataAttach.playTime);
            CDebug.Logx(CDEnum.DATA, "GameDatas.gamePlayTimes = {0}", gamePlayTimes);
            CDebug.Logx(CDEnum.DATA, "GameDatas.SetUserDataAttach = {0}", _savedataAttach);
        }

        /// <summary>
        /// Reads the attachment from the save file itself. It leaves everything unchanged when none
        /// is returned.
        /// </summary>
        public void SetUserDataAttach(string fn)
        {
            SaveLoadAttach sp = (SaveLoadAttach)flg.GetSaveDataAttach(fn);
            if (sp != null)
            {

                _savedataAttach = (UserSavedataAttach)sp.datas;
                startPlayTimes = System.DateTime.Now;
                gamePlayTimes = _savedataAttach.playTime;
                CDebug.Logx(CDEnum.DATA, "GameDatas._savedataAttach.playTime = {0}", _savedataAttach.playTime);
                CDebug.Logx(CDEnum.DATA, "GameDatas.gamePlayTimes = {0}", gamePlayTimes);
                CDebug.Logx(CDEnum.DATA, "GameDatas.SetUserDataAttach = {0}", _savedataAttach);
            }
        }

        /// <summary>
        /// Same as SetUserDataAttach() but skipped while flg is null, and it logs less.
        /// </summary>
        public void SetUserDatasExec()
        {

            if (flg != null)
            {
                _savedataAttach = ((UserSavedataAttach)flg.GetAttach());
                startPlayTimes = System.DateTime.Now;
                gamePlayTimes = _savedataAttach.playTime;
                CDebug.Logx(CDEnum.DATA, "GameDatas.flg = {0}", flg);
            }
        }

        /// <summary>
        /// Stor and Restor are used as a pair, and loadUserDatasRestor brings back what this call
        /// stored. RecallProcess relies on that.
        /// </summary>
        public void saveUserDatasStor()
        {
            flg.Stor();
            CDebug.Logx(CDEnum.DATA, "GameDatas.wightUserDatasStor");
        }

        public void loadUserDatasRestor()
        {
            flg.Restor();
            CDebug.Logx(CDEnum.DATA, "GameDatas.loadUserDatasRestor = {0}", flg);

            flg.Loaded(true);
        }

        /// <summary>
        /// The save slots live either in PlayerPrefs or as files, depending on
        /// BinaryLoad.PlayerPrefsMode.
        /// </summary>
        public void SaveloadUserCheckAll()
        {
            if (BinaryLoad.PlayerPrefsMode)
            {
                SaveloadUserCheckAllPlayerPrefs();
            }
            else
            {
                SaveloadUserCheckAllFile();
            }
        }

        /// <summary>
        /// Indexes every .dat file under the save folder and its subfolders by file name. It then
        /// fills the entry for each slot whose userdata{i}.dat is present, for i from 0 to 149.
        /// Entries for missing slots are left as they are.
        /// </summary>
        public void SaveloadUserCheckAllFile()
        {
            Dictionary<string, string> fns = new Dictionary<string, string>();
            DirectoryInfo raw = new DirectoryInfo(BinaryLoad.GetSavePath());
            FileInfo[] info = raw.GetFiles("*.dat", SearchOption.AllDirectories);

            foreach (FileInfo v in info)
            {
                CDebug.Sys("Add(v.Name={0}, v.FullName={1})", v.Name, v.FullName);

                fns.Add(v.Name, v.FullName);
            }

            CDebug.Logx(CDEnum.DATA, "GameDatas.SaveloadUserCheckAll = {0}", fns.Count);

            for (int i = 0; i < 150; i++)
            {
                string f = string.Format("userdata{0}.dat", i);

                if (fns.ContainsKey(f))
                {
                    SaveLoadAttach sp = (SaveLoadAttach)flg.GetSaveDataAttach(fns[f]);
                    if (sp != null)
                    {
                        _savedataList[i] = sp;
                    }
                }
            }

        }

        /// <summary>
        /// Checks the PlayerPrefs key for each of the 150 slots. It fills the entries that yield an
        /// attachment and counts them for the log.
        /// </summary>
        public void SaveloadUserCheckAllPlayerPrefs()
        {
            int j = 0;
            for (int i = 0; i < 150; i++)
            {
                string fn = BinaryLoad.GetSaveUserPath(i);

                if (UnityEngine.PlayerPrefs.HasKey(fn))
                {
                    CDebug.Logx(CDEnum.DATA, "GameDatas.filename = {0}", fn);

                    SaveLoadAttach sp = (SaveLoadAttach)flg.GetSaveDataAttach(fn);
                    if (sp != null)
                    {
                        _savedataList[i] = sp;
                        j++;
                    }
                }
            }
            CDebug.Logx(CDEnum.DATA, "GameDatas.SaveloadUserCheckAll = {0}", j);

        }

        /// <summary>
        /// Slot numbers of 150 or more are ignored. The entry is rebuilt from flg's newest
        /// attachment, so call this after the save has been written.
        /// </summary>
        public void saveloadUserCheckAdd(int i)
        {
            if(_savedataList.Length > i)
            {
                _savedataList[i] = (SaveLoadAttach)flg.GetSaveDataAttachNew();
            }
        }

        /// <summary>
        /// Loads slot n, clears the modal state and starts the root process with argument 1. If the
        /// slot check fails, the process still starts with the current flg.
        /// </summary>
        public void LoadProcess(int n)
        {
            LoadUserDatas(n);
            isLoaded = true;
            CoreModalControl.Instance.resetModal();
            RootManager.RootManager.Instance.StartProcess(1);
        }

        /// <summary>
        /// Starts the root process without loading a save.
        /// </summary>
        public void loadProcessStart()
        {
            isLoaded = true;
            CoreModalControl.Instance.resetModal();
            CDebug.Logx(CDEnum.DATA, "GameDatas.Started");

            RootManager.RootManager.Instance.StartProcess();
        }

        /// <summary>
        /// Resets flg to its starting state and takes the attachment from it. New play time
        /// therefore starts from that attachment's playTime.
        /// </summary>
        public void ProcessInit()
        {
            flg.Start();
            flg.Loaded(false);
            SetUserDataAttach();
        }

        public void ProcessClearUserFlag()
        {
            flg.ClearFlags();
        }

        /// <summary>
        /// Restores the snapshot taken by saveUserDatasStor and restarts the root process, if
        /// RootManager exists.
        /// </summary>
        public void RecallProcess()
        {
            loadUserDatasRestor();
            isLoaded = true;
            CoreModalControl.Instance.resetModal();
            if(RootManager.RootManager.Instance != null)
            {
                RootManager.RootManager.Instance.StartProcess();
            }

        }

        public void init()
        {
        }

        //DataContractSerializer

        public static T CloneObject<T>(T source) where T : class
        {
            // Deep copy by a round trip through DataContractSerializer. Only data-contract members
            // survive, and any serializer exception reaches the caller unchanged.
            T newObject = default(T);
            try
            {
                DataContractSerializer ser = new DataContractSerializer(typeof(T));
                using (MemoryStream ms = new MemoryStream())
                {
                    ser.WriteObject(ms, source);
                    ms.Position = 0;
                    newObject = ser.ReadObject(ms) as T;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return newObject;
        }

        /// <summary>
        /// True when the name equals Application.productName, the name that SaveUserDatas stores in
        /// each save.
        /// </summary>
        public bool CheckSaveUnique(string name)
        {
            return name == Application.productName;
        }

    }
}
