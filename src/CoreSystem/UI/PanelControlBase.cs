/*
 * Base for modal panels. It adds a GraphicRaycaster so the panel's UI receives pointer hits,
 * unlocks input once opening finishes, and locks it again on close.
 */
using System.Collections;
using UnityEngine.UI;

namespace CoreSystem.UI
{
	/// <summary>
	/// タイトルから開く画面の基底
	/// 開き終わると入力を通し、閉じる時に止める
	/// </summary>
	public abstract class PanelControlBase : ControlBase
	{
		/// <summary>
		/// Subclasses override this and call base.Awake first so the raycaster is present.
		/// </summary>
		protected virtual void Awake()
		{
			gameObject.AddComponent<GraphicRaycaster>();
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
