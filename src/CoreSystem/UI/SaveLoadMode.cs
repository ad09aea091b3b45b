/*
 * Lists ten save slots as buttons. Each is labelled with its stored play time, or with dashes when
 * the slot is empty. A click loads the slot only if a save is there.
 */
using System;

namespace CoreSystem.UI
{
	public static class SaveLoadControl
	{
		public enum ModeType
		{
			Load
		}
	}

	/// <summary>
	/// ロード画面（セーブスロットの一覧）
	/// </summary>
	public class SaveLoadMode : PanelControlBase
	{
		private const int SlotCount = 10;

		public static void OnShow( SaveLoadControl.ModeType mode, bool isSave )
		{
			CoreModalControl.Instance.ActiveModal( "SaveLoadMode" );
		}

		protected override void Awake()
		{
			base.Awake();
			// Refreshes savedataList before the loop reads it.
			GameDatas.Instance.SaveloadUserCheckAll();
			for(int i = 0; i < SlotCount; i++) {
				// Each lambda captures its own copy of the slot number. Capturing i would give
				// every button the final value 10.
				int n = i;
				var data = GameDatas.Instance.savedataList[n];
				// hh is the hours part of the TimeSpan, so 3725 s shows 01:02:05, but 90000 s (25
				// h) shows 01:00:00.
				string label = data == null ? "----" : TimeSpan.FromSeconds( ((UserSavedataAttach)data.datas).playTime ).ToString( @"hh\:mm\:ss" );
				PanelLayout.AddButton( transform, "Slot" + n, "Slot " + n + " " + label, e => OnSlot( n ) );
			}
			PanelLayout.AddButton( transform, "Back", "Back", e => CoreModalControl.Instance.CloseModal() );
		}

		/// <summary>
		/// セーブのあるスロットだけロードする
		/// </summary>
		private void OnSlot( int n )
		{
			// Clicking an empty slot does nothing.
			if(GameDatas.Instance.savedataList[n] != null) GameDatas.Instance.LoadProcess( n );
		}
	}
}
