/*
 * On each update call, copies the advDataControlUser held by GameDataSaveSet.Instance into a
 * serializable mirror class, so the values can be shown on this asset in the inspector.
 */
using UnityEngine;
using CoreSystem;
using CoreSystem.AdvSystem;
using Newtonsoft.Json;

[CreateAssetMenu(menuName = "Dummys/Create DummyMonitorSet3")]
public class DummyMonitorSet3 : DummyMonitorSetBase
{
    public override void UpdateCallBack()
    {
        // A fresh copy is built on every call, so edits made to idxs are overwritten and never
        // written back.
        idxs = new advDataControlUser(GameDataSaveSet.Instance.advDataControlUser);
    }

    public int Adv;

    public advDataControlUser idxs;
    /// <summary>
    /// Field-for-field mirror of the CoreSystem type; System.Serializable lets Unity show it inside
    /// the asset.
    /// </summary>
    [System.Serializable]
    public class advDataControlUser
    {
        public int indexNum;
        public int indexMax;
        public string filename = "";
        public string jumpfile = "";
        public string jumplabel = "";
        public bool onLoaded;
        public bool indexerMode;
        public bool LockSkipButton;
        public bool LockSkipControl;
        public int LockSkipAuto;
        public bool LockAutoButton;
        public bool LockJumpButton;
        public bool LockSaveLoad;
        public bool LockSkip;
        public bool LockJump;
        public bool isLoaded;
        public bool RecollectionMode;
        public CoreSystem.AdvSystem.AdvMode advMode;
        public CoreSystem.AdvSystem.AdvStageStatus stageStatus;

        /// <summary>
        /// Copies the index, file, jump, load and lock fields; RecollectionMode, advMode and
        /// stageStatus are not assigned and keep their defaults.
        /// </summary>
        public advDataControlUser(CoreSystem.AdvSystem.AdvDataControlUser d)
        {
            indexNum = d.indexNum;
            indexMax = d.indexMax;
            filename = d.filename;
            jumpfile = d.jumpfile;
            jumplabel = d.jumplabel;
            onLoaded = d.onLoaded;
            indexerMode = d.indexerMode;
            LockSkipButton = d.LockSkipButton;
            LockSkipControl = d.LockSkipControl;
            LockSkipAuto = d.LockSkipAuto;
            LockAutoButton = d.LockAutoButton;
            LockJumpButton = d.LockJumpButton;
            LockSaveLoad = d.LockSaveLoad;
            LockSkip = d.LockSkip;
            LockJump = d.LockJump;
            isLoaded = d.isLoaded;
        }
    }
}
