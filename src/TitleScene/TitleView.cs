/*
 * Plays the title screen's animations and fills in its version texts. Each motion coroutine
 * combines a sound, a Timeline clip from _timelineAsset, DOTween fades or moves, and the front
 * view's open or close motion. It then waits a fixed real-time delay, which sets how long
 * TitleControl blocks when it yields on the coroutine. The On…Motion methods wrap coroutines in
 * StartCoroutine so callers can yield on the returned Coroutine.
 */
using System.Collections;
using DG.Tweening;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;

using UnityEngine.UI;

using CoreSystem;
using CoreSystem.SoundManager;

namespace TitleScene
{
    /// <summary>
    /// タイトルビュー
    /// </summary>
    public class TitleView : ViewBase
    {
        [SerializeField, SetComponent("TitleCanvas/Title_Panel/Logo")] Image _Logo = null;
        [SerializeField, SetComponent("TitleCanvas/Title_Panel")] CanvasGroup _Title_Panel = null;
        [SerializeField, SetComponent("TitleCanvas/Title_Panel/Panel")] RectTransform _Panel = null;
        /// <summary>
        /// Unlike its neighbours, it has no SetComponent path and is set in the inspector.
        /// </summary>
        [SerializeField] RectTransform _Panel2 = null;
        [SerializeField, SetComponent("UiCanvas/UiPanel")] RectTransform _UiPanel = null;
        [SerializeField, SetComponent("UiCanvas/UiPanel/GameText")] TextMeshProUGUI _GameText = null;
        [SerializeField, SetComponent("UiCanvas/UiPanel/SystemText")] TextMeshProUGUI _SystemText = null;
        [SerializeField, SetComponent("./MainCamera")] GameObject _MainCamera = null;
        /// <summary>
        /// Played by the open motion and by the direct-start motion.
        /// </summary>
        [SerializeField] AudioClip _opneSound;
        [SerializeField] AudioClip _startSound;
        [SerializeField, ] PlayableDirector _playableDirector = null;
        /// <summary>
        /// Index 0 is played by ShowMotion and StartSettingMotion, index 1 by DirectStartMotion, so
        /// at least two entries are required.
        /// </summary>
        [SerializeField] TimelineAsset[] _timelineAsset = null;
        //=====================================================
        // 初期化
        //=====================================================
        void Awake()
        {
        }
        //=====================================================
        // スタート
        //=====================================================
        void Start()
        {
   
        }
        //=====================================================
        // 更新
        //=====================================================
        void Update()
        {
        }
        //=====================================================
        // ビューアニメ-ション
        //=====================================================
        //=====================================================
        // クローズモーション
        //=====================================================
        public IEnumerator CloseMotion()
        {
            // Fades the BGM out over 0.5 s and waits until the front view's 0.5 s close motion
            // finishes.
            SoundManager5.Instance.StopBgm(0.5f);
            yield return _FrontView.CloseMotion(0.5f, this);
        }

        public IEnumerator StartMotion()
        {
            SoundManager5.Instance.StopBgm(1f);
            if (_startSound != null)
            {
                SoundManager5.Instance.PlaySystem(_startSound);
            }
            // The front-view close is not awaited; the coroutine instead ends after a fixed two
            // seconds of real time.
            _FrontView.CloseMotion(1f, 1f, this);

            // Real-time waits ignore Time.timeScale, so timing holds even when the game is paused.
            yield return new WaitForSecondsRealtime(2);
        }

        public IEnumerator DirectStartMotion()
        {

            if (_opneSound != null)
            {
                SoundManager5.Instance.PlaySystem(_opneSound);
            }
            // Needs a CanvasGroup on _Panel, because GetComponent's result is used without a null
            // check.
            _playableDirector.Play(_timelineAsset[1]);
            if (_Panel != null)
            {
                _Panel.GetComponent<CanvasGroup>().DOFade(0f, 0.5f).SetEase(Ease.Linear);
            }
            _FrontView.CloseMotion(1f, 1f, this);
            yield return new WaitForSecondsRealtime(2);

        }

        public IEnumerator StartSettingMotion()
        {

            // Reuses the same timeline as the open motion, then fades the panel out over 0.5 s;
            // the one-second wait outlasts the fade.
            _playableDirector.Play(_timelineAsset[0]);
            if (_Panel != null)
            {
                _Panel.GetComponent<CanvasGroup>().DOFade(0f, 0.5f).SetEase(Ease.Linear);
            }
            yield return new WaitForSecondsRealtime(1);

        }

        /// <summary>
        /// arg is not read; the Coroutine is returned so that OnOpen can yield on it.
        /// </summary>
        public Coroutine OnStartSettingBackMotion(object[] arg)
        {
            return StartCoroutine(StartSettingBackMotion());
        }

        public IEnumerator StartSettingBackMotion()
        {
            // Logo and UI panel both start after 0.5 s and run for 0.5 s, so both finish at one
            // second, when the wait ends; the panel comes to rest at y = 60.
            _Logo.DOFade(1f, 0.5f)
                  .SetDelay(0.5f)
                  .SetEase(Ease.Linear);
            _UiPanel.DOAnchorPosY(60f, 0.5f).SetDelay(0.5f)
                    .SetEase(Ease.OutQuart);
            yield return new WaitForSecondsRealtime(1);

        }

        //^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^
        // 表示モーション
        //^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^
        // オープンモーション再生
        public Coroutine OnOpenMotion(object[] arg)
        {
            // arg is not read; returns the running ShowMotion for the caller to yield on.
            return StartCoroutine(ShowMotion());
        }
        //-----------------------------------------------
        // ゲーム表示モーション
        //-----------------------------------------------
        public IEnumerator ShowMotion()
        {
            IsShow = true;
            if (_opneSound != null)
            {
                SoundManager5.Instance.PlaySystem(_opneSound);
            }
            _playableDirector.Play(_timelineAsset[0]);
            _FrontView.OpenMotion(1.5f, this);

            // The 3.5 s wait outlasts the 1.5 s front-view open.
            yield return new WaitForSecondsRealtime(3.5f);
        }
        //-----------------------------------------------
        // バージョン表示モーション
        //-----------------------------------------------


        public IEnumerator ShowHandoverMotion()
        {
            IsShow = true;
            _FrontView.OpenMotion(1.5f,0f, this);
            yield return new WaitForSecondsRealtime(2);
        }

        private void StopMotion()
        {
            // Kills every active DOTween tween without completing it, not only this view's, then
            // snaps the UI panel to its y = 60 rest position.
            DOTween.KillAll(false);
            if (_UiPanel != null)
            {
                _UiPanel.anchoredPosition = new Vector2(0, 60f);
            }
        }

        //=====================================================
        // ビュー初期化
        //=====================================================
        public override void SetInitialize(object obj)
        {
            // バージョン情報取得
            _GameText.text = "Game Version " + GameDatas.Instance.gameVersion + " " + GameDatas.Instance.AppendVersion;
            // Example: a 1920 by 1080 screen at 60 Hz ends the line with "1920x1080@60Hz";
            // graphicsMemorySize is reported in megabytes.
            _SystemText.text = string.Format("System Version {0} {1} {2} {3}/{4}MB {5}x{6}@{7}Hz",
                            GameDatas.Instance.systemVersion,
                            SystemInfo.operatingSystem,
                            SystemInfo.graphicsDeviceType,
                            SystemInfo.graphicsDeviceName,
                            SystemInfo.graphicsMemorySize,
                            FullScreenSet.currentWidth,
                            FullScreenSet.currentHeight,
                            FullScreenSet.currentRateRatio);
            // Calls the base view's sound manager when the view is initialized.
            soundManager.StopAllwoBgm();
        }
        //=====================================================
        // 更新
        //=====================================================
        public override void DrawUpdate()
        {
        }
    }
}
