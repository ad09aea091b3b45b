/*
 * Abstract behaviour for modal panels that implements ICoreModalControl. Subclasses supply the
 * open and close coroutines and per-key handling, and the base handles raycaster toggling, input
 * locking through the CoreModalControl singleton, and forwarding draw-update calls to child
 * components that implement ICallUpdareDraw. Raycasters come from the serialized list, or from
 * this object's own GraphicRaycaster when that list is empty. The draw-update list is built lazily
 * on the first CallUpdateDrawEvent. The tab-list members always report an empty list.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CoreSystem;
using CoreSystem.Control;
using CoreSystem.Expander;

/// <summary>
/// ロード禁止、モーダルパネル、アクティブにするパネルに付けるビヘイビア
/// </summary>
public abstract class ControlBase : ComponentsBase, ICoreModalControl
{
	public GameObject firstSelected;
	public GameObject ReturnSelected;
	[SerializeField] List<GraphicRaycaster> _graphicRaycasterList;
	[SerializeField] PhysicsRaycaster _physicsRaycaster;
	public List<ICallUpdareDraw> callUpdareDrawList = new List<ICallUpdareDraw>();

	public abstract IEnumerator OnOpen();

	public abstract IEnumerator OnClose();

	/// <summary>
	/// マイコンポーネント実行
	/// </summary>
	public abstract void OnKeyUpdate();

	/// <summary>
	/// オープニング前のロード
	/// </summary>
	public virtual IEnumerator OnLoadAsset()
	{
		yield break;
	}

	/// <summary>
	/// 開く前のイベント
	/// </summary>
	public virtual void OnPreOpen( GameObject robj )
	{
	}

	/// <summary>
	/// 入力右クリックされたら
	/// </summary>
	public virtual void OnRightClick()
	{
		// By default a right click becomes a click event on ReturnSelected.
		CoreMonoBehaviour.ExecuteEventClick( ReturnSelected );
	}

	/// <summary>
	/// クリックされたら又は入力されたら
	/// </summary>
	public virtual void OnClick()
	{
	}

	/// <summary>
	/// フォーカスは次のへ移動する
	/// </summary>
	public bool focusActive = true;

	public virtual void StopPrtocess()
	{
	}

	public void SetRaycastEnabled( bool b )
	{
		// An empty serialized list falls back to the GraphicRaycaster on this object, and the
		// physics raycaster is toggled separately when one is assigned.
		if(_graphicRaycasterList.Count == 0) {
			var gray = this.gameObject.GetComponent<GraphicRaycaster>();
			if(gray != null) gray.enabled = b;
		}
		else {
			foreach(var gray in _graphicRaycasterList) {
				gray.enabled = b;
			}
		}
		if(_physicsRaycaster != null) _physicsRaycaster.enabled = b;
	}

	/// <summary>
	/// GraphicRaycasterを配列で取得
	/// </summary>
	public GraphicRaycaster[] GetRaycastList()
	{
		var raylist = new List<GraphicRaycaster>();
		if(_graphicRaycasterList.Count == 0) {
			// Unlike SetRaycastEnabled there is no null check here, so if this object has no
			// GraphicRaycaster the returned array holds a single null entry.
			raylist.Add( this.gameObject.GetComponent<GraphicRaycaster>() );
		}
		else {
			foreach(var gray in _graphicRaycasterList) {
				raylist.Add( gray );
			}
		}
		return raylist.ToArray();
	}

	int pixelQuality = 2;

	/// <summary>
	/// インターフェースをセット
	/// </summary>
	public void GetICallUpdareDraw()
	{
		// Appends without clearing the list, so a repeated call adds each found component a second
		// time.
		foreach(var obj in GetAllChildren.GetAll( this.gameObject )) {
			var g = obj.GetComponent<ICallUpdareDraw>();
			if(g != null) this.callUpdareDrawList.Add( g );
		}
	}
	/// <summary>
	/// アップデート処理の呼び出し
	/// </summary>
	public void CallUpdateDrawEvent()
	{
		// The list is built only while it is empty, so components added later are not picked up;
		// if no child implements the interface, the search repeats on every call.
		if(callUpdareDrawList.Count == 0) GetICallUpdareDraw();
		foreach(var cud in callUpdareDrawList) {
			cud.OnCallUpdareDraw();
		}
	}
	#region Modal
	/// <summary>
	/// モーダル状態の実行の為のモーダルのロック
	/// </summary>
	protected void OnUnlockInputFirst()
	{
		OnUnlockInputFirst( this.firstSelected );
	}
	protected void OnUnlockInputFirst( GameObject g )
	{
		// The lock flag is passed as true here and in OnUnlockInput, and as false in OnlockInput.
		// g is stored as the backup selection target only when Unity's bool check on it passes.
		CoreModalControl.Instance.SetLock( true, g );
		if(g) ExpanderEventBase.backupSelectTarget = g;
	}

	/// <summary>
	/// モーダル状態の実行の為のモーダルのロック
	/// </summary>
	protected void OnUnlockInput()
	{
		CoreModalControl.Instance.SetLock( true );
	}

	/// <summary>
	/// モーダルのロック
	/// </summary>
	protected void OnlockInput()
	{
		CoreModalControl.Instance.SetLock( false );
	}


	/// <summary>
	///フィルター制御を外部で行う場合
	/// </summary>
	protected void OnlockInputAlt()
	{
		CoreModalControl.Instance.SetLockAlt();
	}

	/// <summary>
	/// モーダルコントロールにゲームオブジェクトをアクティブにさせる
	/// </summary>
	protected void ActiveModalGameObject()
	{
		CoreModalControl.Instance.ActiveModal( this.gameObject );
	}
	#endregion

	public Transform SetParentObject( RectTransform tar, Transform obj )
	{
		Transform retObj = null;
		// Moves tar under obj, resets its anchored position to zero and its scale to one, and
		// returns the previous parent so the caller can restore it. A null tar changes nothing and
		// returns null.
		if(tar != null) {
			retObj = tar.parent;
			tar.SetParent( obj );
			tar.anchoredPosition = Vector2.zero;
			tar.localScale = Vector3.one;
		}
		return retObj;
	}

	public bool GetFocusActive()
	{
		return focusActive;
	}

	/// <summary>
	/// No tab list is exposed: the count is zero and every index returns null.
	/// </summary>
	public int GetSelectableTabListCount()
	{
		return 0;
	}

	public GameObject GetSelectableTabList( int n )
	{
		return null;
	}

	public bool GetEnabled()
	{
		return this.enabled;
	}

	public void SetEnabled( bool e )
	{
		enabled = e;
	}

	public GameObject GetGameObject()
	{
		return this.gameObject;
	}
}
