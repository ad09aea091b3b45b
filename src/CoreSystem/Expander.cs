/*
 * Button events: ButtonExpander holds an index and a UnityEvent, and OnClick raises that event
 * with the index packed into a ButtonEventData.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CoreSystem.Expander
{
	/// <summary>
	/// ボタンイベントで渡すデータ
	/// </summary>
	public class ButtonEventData
	{
		public int buttonIndex;
	}

	public class ButtonClickEvent : UnityEvent<ButtonEventData>
	{
	}

	/// <summary>
	/// セレクターの変更イベント（オブジェクト名、インデックス）
	/// </summary>
	public class ButtonSelectorEvent : UnityEvent<string, int>
	{
	}

	/// <summary>
	/// 拡張イベントの基底
	/// </summary>
	public abstract class ExpanderEventBase : MonoBehaviour
	{
		/// <summary>
		/// 入力を戻した時に選択する対象
		/// </summary>
		public static GameObject backupSelectTarget;
	}

	/// <summary>
	/// インデックス付きボタン
	/// </summary>
	public class ButtonExpander : ExpanderEventBase
	{
		public int buttonIndex;
		public ButtonClickEvent onClick = new ButtonClickEvent();

		public void OnClick()
		{
			// A new data object is made on every click, so a change one listener makes to it does
			// not carry over to the next click.
			onClick.Invoke( new ButtonEventData { buttonIndex = buttonIndex } );
		}
	}

	/// <summary>
	/// 選択イベントの受け手
	/// </summary>
	public class SelectedEventReciever : MonoBehaviour
	{
	}
}
