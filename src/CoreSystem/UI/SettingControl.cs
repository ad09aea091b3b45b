using System.Collections;
using UnityEngine.UI;

namespace CoreSystem.UI
{
	/// <summary>
	/// 開始前の設定画面（Startでタイトルの "start" へ進む）
	/// </summary>
	public class SettingControl : ControlBase
	{
		void Awake()
		{
			gameObject.AddComponent<GraphicRaycaster>();
			PanelLayout.AddText( transform, "Message", "Setting" );
			PanelLayout.AddButton( transform, "Start", "Start", e => {
				OnlockInput();
				CoreModalControl.Instance.RestorModalGoNode( "start" );
			} );
			PanelLayout.AddButton( transform, "Back", "Back", e => CoreModalControl.Instance.CloseModal() );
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
