using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace CoreSystem.UI
{
	/// <summary>
	/// 確認ダイアログ
	/// </summary>
	public class DialogControl : ControlBase
	{
		/// <summary>
		/// 終了の確認（Yesで終了、Noで戻る）
		/// </summary>
		public static void QuitDialog()
		{
			CoreModalControl.Instance.ActiveModal( "DialogControl" );
		}

		void Awake()
		{
			gameObject.AddComponent<GraphicRaycaster>();
			PanelLayout.AddText( transform, "Message", "Quit the game?" );
			PanelLayout.AddButton( transform, "Yes", "Yes", e => Application.Quit() );
			PanelLayout.AddButton( transform, "No", "No", e => CoreModalControl.Instance.CloseModal() );
		}

		public override IEnumerator OnOpen()
		{
			OnUnlockInput();
			yield break;
		}

		public override IEnumerator OnClose()
		{
			OnlockInput();
			yield break;
		}

		public override void OnKeyUpdate()
		{
		}
	}
}
