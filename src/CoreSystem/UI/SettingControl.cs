/*
 * Pre-game setting modal. Start locks input and asks CoreModalControl to go to the node named
 * "start", while Back only closes the modal.
 */
namespace CoreSystem.UI
{
	/// <summary>
	/// 開始前の設定画面（Startでタイトルの "start" へ進む）
	/// </summary>
	public class SettingControl : PanelControlBase
	{
		protected override void Awake()
		{
			base.Awake();
			PanelLayout.AddText( transform, "Message", "Setting" );
			PanelLayout.AddButton( transform, "Start", "Start", e => {
				OnlockInput();
				CoreModalControl.Instance.RestorModalGoNode( "start" );
			} );
			PanelLayout.AddButton( transform, "Back", "Back", e => CoreModalControl.Instance.CloseModal() );
		}
	}
}
