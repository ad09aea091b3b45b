/*
 * Shows the stored option text and the current user's number and name in a modal. Back writes the
 * options out before closing.
 */
namespace CoreSystem.UI
{
	/// <summary>
	/// オプション画面（戻る時に保存）
	/// </summary>
	public class OptionControl : PanelControlBase
	{
		public static void OnShow( bool b )
		{
			CoreModalControl.Instance.ActiveModal( "OptionControl" );
		}

		protected override void Awake()
		{
			base.Awake();
			// The values are read once in Awake, so the labels do not update if the options change
			// while the panel is open.
			var option = OptionSaveSet.Save;
			PanelLayout.AddText( transform, "SystemInfo", option.systemInfo );
			PanelLayout.AddText( transform, "SystemInfo2", option.systemInfo2 );
			PanelLayout.AddText( transform, "CurrentUser", "User " + option.currentUserNo + " " + option.currentUserName );
			PanelLayout.AddButton( transform, "Back", "Back", e => {
				// Saving comes before closing, so the options are written even though the panel
				// goes away.
				GameDatas.Instance.SaveOptionDatas();
				CoreModalControl.Instance.CloseModal();
			} );
		}
	}
}
