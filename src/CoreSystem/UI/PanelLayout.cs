/*
 * Builds panel UI in code. Each text gets its own GameObject parented under the panel, and a
 * button is such a text object with a ButtonExpander added.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using CoreSystem.Expander;

namespace CoreSystem.UI
{
	/// <summary>
	/// パネルに文字とボタンを並べる
	/// </summary>
	public static class PanelLayout
	{
		public static Text AddText( Transform parent, string name, string text )
		{
			var g = new GameObject( name );
			g.transform.SetParent( parent );
			var t = g.AddComponent<Text>();
			t.text = text;
			return t;
		}

		/// <summary>
		/// 表示名の付いたボタン
		/// </summary>
		public static ButtonExpander AddButton( Transform parent, string name, string label, UnityAction<ButtonEventData> onClick )
		{
			// The label is the button's own Text, so the click area and the caption share one
			// object.
			var b = AddText( parent, name, label ).gameObject.AddComponent<ButtonExpander>();
			// The listener receives the ButtonEventData that ButtonExpander raises.
			b.onClick.AddListener( onClick );
			return b;
		}
	}
}
