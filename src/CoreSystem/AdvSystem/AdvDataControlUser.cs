/*
 * Holds the ADV progress that goes into the user save: the script position and file, the jump
 * targets, the mode flags, the lock switches and the scene log. Every field is a DataMember and is
 * written with GameDataSaveSet.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CoreSystem.AdvSystem
{
	public enum AdvMode
	{
		normal
	}

	public enum AdvStageStatus
	{
		none
	}

	/// <summary>
	/// ADVの進行データ（ユーザーセーブに入る）
	/// </summary>
	[DataContract]
	public class AdvDataControlUser
	{
		[DataMember] public int indexNum;
		[DataMember] public int indexMax;
		[DataMember] public string filename = "";
		[DataMember] public string jumpfile = "";
		[DataMember] public string jumplabel = "";
		[DataMember] public bool onLoaded;
		[DataMember] public bool indexerMode;
		[DataMember] public bool LockSkipButton;
		[DataMember] public bool LockSkipControl;
		[DataMember] public int LockSkipAuto;
		[DataMember] public bool LockAutoButton;
		[DataMember] public bool LockJumpButton;
		[DataMember] public bool LockSaveLoad;
		[DataMember] public bool LockSkip;
		[DataMember] public bool LockJump;
		[DataMember] public bool isLoaded;
		[DataMember] public bool RecollectionMode;
		[DataMember] public AdvMode advMode;
		[DataMember] public AdvStageStatus stageStatus;
		/// <summary>
		/// Starts as an empty list, never null; with BinaryLoad's Replace setting a loaded list
		/// takes the place of this one.
		/// </summary>
		[DataMember] public List<string> sceneLog = new List<string>();

		/// <summary>
		/// ロックを全て解除
		/// </summary>
		public void SetLockRelease()
		{
			// Resets the eight lock fields, LockSkipAuto being a count that goes back to 0;
			// isLoaded, RecollectionMode and the position fields keep their values.
			LockSkipButton = false;
			LockSkipControl = false;
			LockSkipAuto = 0;
			LockAutoButton = false;
			LockJumpButton = false;
			LockSaveLoad = false;
			LockSkip = false;
			LockJump = false;
		}

		/// <summary>
		/// シーンのログを消す
		/// </summary>
		public void ClearSceneLog()
		{
			// Empties the same list object, so anything holding a reference to sceneLog sees it
			// cleared.
			sceneLog.Clear();
		}
	}
}
