/*
 * Builds a quit-confirmation modal when the panel wakes: a message and two buttons, where Yes
 * quits the application and No closes the modal through CoreModalControl.
 */
using UnityEngine;

namespace CoreSystem.UI
{
	/// <summary>
	/// 確認ダイアログ
	/// </summary>
	public class DialogControl : PanelControlBase
	{
		/// <summary>
		/// 終了の確認（Yesで終了、Noで戻る）
		/// </summary>
		public static void QuitDialog()
		{
			CoreModalControl.Instance.ActiveModal( "DialogControl" );
		}

		protected override void Awake()
		{
			base.Awake();
			PanelLayout.AddText( transform, "Message", "Quit the game?" );
			PanelLayout.AddButton( transform, "Yes", "Yes", e => Application.Quit() );
			PanelLayout.AddButton( transform, "No", "No", e => CoreModalControl.Instance.CloseModal() );
		}
	}
}
