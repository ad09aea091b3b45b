/*
 * Runs the title screen as a modal. Awake reads an option string from the root manager, and that
 * string can hide one button in the two demo modes. Start clears the adventure state and registers
 * this object with the modal controller. Each button handler locks input, sets the static
 * titleMode, and then either moves the modal controller to a named node or activates
 * "SettingControl". OnOpen and OnClose read titleMode to pick which TitleView motion to play, so a
 * handler must set the mode before the modal closes or reopens.
 */
using System.Collections;
using UnityEngine;

using CoreSystem;
using CoreSystem.AdvSystem;
using CoreSystem.SoundManager;

using CoreSystem.UI;
using Expander = CoreSystem.Expander;

namespace TitleScene
{
    /// <summary>
    /// タイトルシーン
    /// </summary>
    public class TitleControl : ControlBase, IModalStartDelay
    {
        // ビューベース
        [SerializeField, SetComponent("this")]
        TitleView _ViewBase = null;
        // タイトルモード
        public enum TitleMode
        {
            /// <summary>
            /// Roles of the modes: setting makes a reopen play the settings-back motion, start,
            /// extra and tutorial choose the exit motion in OnClose, debug closes with no motion,
            /// and standby is where every OnOpen ends.
            /// </summary>
            standby,
            setting,
            start,
            extra,
            tutorial, // 初回起動チュートリアル
            debug
        }
        // タイトルモード
        public static TitleMode titleMode = TitleMode.standby;

        /// <summary>
        /// Name used both to mount the asset bundle and to load the clip in PlayBgm; leaving it
        /// empty means no title music is started.
        /// </summary>
        [SerializeField]
        private string _bgmName;

        //--------------------------------------
        private string _titleSettingMode = "";
        //--------------------------------------

        [SerializeField] private GameObject[] _buttons;  //ボタンオブジェクト配列
        //=====================================================
        // 初期化
        //=====================================================
        void Awake() 
        {
            // The option string is read only once the root manager has started; otherwise
            // _titleSettingMode stays empty and no button is hidden.
            if (CoreSystem.RootManager.RootManager.isStart)
            {
                _titleSettingMode = CoreSystem.RootManager.RootManager.Instance.nodesystemdatas.gameVersions.optionString ;
            }
            
            // Reset here because titleMode is static and would otherwise keep the mode from the
            // previous visit to the title.
            titleMode = TitleMode.standby;
            GameDataSaveSet.Instance.advDataControlUser.RecollectionMode = false;
            // Must come after _titleSettingMode is read, since the switch depends on it.
            OnTitleSetting();

        }
        // 初期設定

        /// <summary>
        /// 追加更新分（テキストでタイトルのボタン構成を設定する）
        /// </summary>
        public void OnTitleSetting()
        {
            // Matching is exact and case-sensitive; any other value, including the empty string,
            // leaves all buttons as laid out in the scene.
            switch (_titleSettingMode)
            {
                case "demoadv":
                    // Both demo modes hide the fourth entry of _buttons (index 3), so the array
                    // needs at least four objects whenever either mode is set.
                    _buttons[3].SetActive(false);
                    break;
                case "demoslg":
                    _buttons[3].SetActive(false);
                    break;

            }

        }
        void Start()
        {
            // Clears locks, recollection mode, extra-scene state, queued cut-ins and the scene log
            // before anything is shown.
            GameDataSaveSet.Instance.advDataControlUser.SetLockRelease();
            GameDataSaveSet.Instance.advDataControlUser.RecollectionMode = false;
            ExtraScene.ExtraControl.ResetScene();
            InformationCutinControl.ClearQueue();
            GameDataSaveSet.Instance.advDataControlUser.ClearSceneLog();
            // Fills the version texts and stops audio before the modal is activated.
            _ViewBase.SetInitialize(null);
            // Registers this GameObject as the active modal with the modal controller.
            CoreModalControl.Instance.ActiveModal(gameObject);
        }
        //=====================================================
        // 更新
        //=====================================================
        void Update()
        {
        }
        //=====================================================
        // アセットロード
        //=====================================================
        public override IEnumerator OnLoadAsset()
        {
            yield break;
        }
        //========================================
        // ゲーム開始
        //========================================
        public void OnInitStart(Expander.ButtonEventData e)
        {
            // Input stays locked until OnOpen runs again on the reopen path and unlocks it.
            OnlockInput();
            titleMode = TitleMode.setting;
            GameDatas.Instance.ProcessInit();
            // The settings motion is started but not awaited, so SettingControl is activated in
            // the same frame; InitStart is the variant that waits first.
            _ViewBase.StartCoroutine(_ViewBase.StartSettingMotion());
            CoreModalControl.Instance.ActiveModal("SettingControl");
           
        }

        /// <summary>
        /// Does the same as the tail of OnInitStart, but it yields on the settings motion (about
        /// one second) before activating SettingControl.
        /// </summary>
        public IEnumerator InitStart()
        {
            yield return _ViewBase.StartSettingMotion();
            CoreModalControl.Instance.ActiveModal("SettingControl");
        }

        //========================================
        // デバッグ開始
        //========================================
        public void OnDebugStart()
        {
            OnlockInput();
            titleMode = TitleMode.debug;
            Debug.Log("start.root");
            // Debug runs force normal adventure mode; OnClose plays no motion for this mode.
            GameDataSaveSet.Instance.advDataControlUser.advMode = AdvMode.normal;
            CoreModalControl.Instance.RestorModalGoNode("debug");
        }
        //========================================
        // 回想開始
        //========================================
        public void OnSceneRecollection(Expander.ButtonEventData e)
        {
            OnlockInput();
            titleMode = TitleMode.extra;
            // Extra turns recollection mode on, and the tutorial path does the same; Awake and
            // Start turn it off again.
            GameDataSaveSet.Instance.advDataControlUser.RecollectionMode = true;
            CoreModalControl.Instance.RestorModalGoNode("extra");
        }

        //========================================
        // チュートリアル開始
        //========================================
        public void OnSceneTutorial(Expander.ButtonEventData e)
        {
            OnlockInput();
            titleMode = TitleMode.tutorial;
            GameDataSaveSet.Instance.advDataControlUser.RecollectionMode = true;
            CoreModalControl.Instance.RestorModalGoNode("tutorial");
        }

        /// <summary>
        /// Locks input, waits for the close motion, then sets tutorial mode; unlike OnSceneTutorial
        /// it neither sets recollection mode nor changes node.
        /// </summary>
        public IEnumerator SceneTutorial()
        {
            OnlockInput();
            yield return _ViewBase.CloseMotion();
            Debug.Log("start.root");
            titleMode = TitleMode.tutorial;
        }

        //=====================================================
        // 解除
        //=====================================================
        public void OnQuit(Expander.ButtonEventData e)
        {
            // Quit only opens the confirmation dialog; input is not locked here.
            DialogControl.QuitDialog();
        }
        //=====================================================
        // ビュー
        //=====================================================
        //===================================
        // オープン
        //===================================
        public override IEnumerator OnOpen()
        {
            // reopen  
            // 再度オープンされた
            if (IsShow)
            {
                // Reopen path: input is unlocked first, and only a return from setting mode
                // replays the motion that brings back the logo and UI panel.
                OnUnlockInput();
                if (titleMode == TitleMode.setting)
                {
                    yield return _ViewBase.OnStartSettingBackMotion(null);
                }
                
            }
            // open once
            // 初めてオープンされた
            else
            {
                // First open: mark the title as shown, wait for the BGM to load and start, then
                // wait for the open motion (about 3.5 s), and only then unlock input.
                IsShow = true;
                yield return PlayBgm();
                yield return _ViewBase.OnOpenMotion(null);
            
                OnUnlockInputFirst();
            }
            // Both paths end in standby, so the next close without a new button press matches none
            // of the cases in OnClose.
            titleMode = TitleMode.standby;
        }
        //===================================
        // クローズ
        //===================================
      

        public override IEnumerator OnClose()
        {
            // Clearing IsShow makes the next OnOpen take the first-open branch, which replays the
            // BGM and the open motion.
            IsShow = false;

            OnlockInput();
            // Standby and setting have no case, so the modal closes with input locked and no
            // motion.
            switch (titleMode)
            {
                case TitleMode.start:
                    // Start waits for the direct-start motion (two seconds) before ProcessInit
                    // runs.
                    yield return _ViewBase.DirectStartMotion();
                    GameDatas.Instance.ProcessInit();
                    break;
                case TitleMode.extra:
                    yield return _ViewBase.CloseMotion();
                    break;
                case TitleMode.tutorial:
                    yield return _ViewBase.CloseMotion();
                    break;
                case TitleMode.debug:
                    break;

            }
        }
        //=====================================================
        // キーアップデート
        //=====================================================
        public override void OnKeyUpdate()
        {
        }

        public override void OnRightClick()
        {
        }
        public override void OnClick()
        {
        }

        public IEnumerator PlayBgm()
        {
            // A null or empty name skips the load entirely.
            if (!string.IsNullOrEmpty(_bgmName))
            {
                // The bundle is mounted first, and the clip is then loaded and unmounted; if the
                // clip comes back null, no music plays.
                yield return AssetLoad.AssetBundleMount(_bgmName);
                AudioClip bgmaudio = AssetLoad.LoadToUnMount<AudioClip>(_bgmName);
                if (bgmaudio != null)
                {
                    SoundManager5.Instance.PlayBgm(bgmaudio, _bgmName, 0, 0);
                }
            }
        }

        //========================================
        // ロードショー
        //========================================
        public void OnLoadShow(Expander.ButtonEventData e)
        {
            // Opens the save/load screen in Load mode.
            SaveLoadMode.OnShow(SaveLoadControl.ModeType.Load, isSave: true);
        }

        //========================================
        // オプションショー
        //========================================
        public void OnOptionShow(Expander.ButtonEventData e)
        {
            // Opens the option screen from the title.
            OptionControl.OnShow(true);
        }

        //========================================
        // ゲーム開始
        //========================================
        public void OnStart(Expander.ButtonEventData e)
        {
            // Start mode makes OnClose play DirectStartMotion and then run ProcessInit.
            OnlockInput();
            titleMode = TitleMode.start;
            // シーン開始処理
            CoreModalControl.Instance.RestorModalGoNode("start");
        }



    }
}
