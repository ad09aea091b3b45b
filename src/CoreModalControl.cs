/*
 * Keeps a stack of modal panels in _modals and moves input between them: pushing a panel turns off
 * input on the panel below, and closing the top one calls OnOpen again on the panel that is then
 * on top. Opening runs OnLoadAsset, then OnPreOpen (given the panel below), then OnOpen, inside a
 * coroutine started on this component, so it finishes over later frames. Instance is set in Awake,
 * so callers that go through it need this component to have woken first. WaitForSecondsSkip is a
 * wait on scaled game time, and the interfaces name what a panel must provide.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CoreSystem.Control;

/// <summary>
/// モーダルパネルの管理
/// 開いているパネルを積み、一番上のパネルだけが入力を受ける
/// </summary>
public class CoreModalControl : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; a later instance's Awake replaces it, so it points at the last one woken.
	/// </summary>
	public static CoreModalControl Instance { get; private set; }

	private List<ICoreModalControl> _modals = new List<ICoreModalControl>();

	/// <summary>
	/// The top of the stack is the last entry; it is null when nothing is open.
	/// </summary>
	private ICoreModalControl _top { get { return _modals.LastOrDefault(); } }

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// パネルを今のパネルの上に開く（下のパネルは入力を止める）
	/// </summary>
	public void ActiveModal( GameObject g )
	{
		var modal = g.GetComponent<ICoreModalControl>();
		// An object without a panel component is ignored, and a panel already on the stack is not
		// pushed a second time.
		if(modal == null || _modals.Contains( modal )) return;
		var below = _top;
		if(below != null) below.SetRaycastEnabled( false );
		_modals.Add( modal );
		g.SetActive( true );
		// The new panel's own input is also turned off while its open coroutine runs.
		modal.SetRaycastEnabled( false );
		StartCoroutine( Open( modal, below == null ? null : below.GetGameObject() ) );
	}

	/// <summary>
	/// 名前のオブジェクト、無ければその名前のパネルクラスを持つオブジェクトを作って開く
	/// </summary>
	public void ActiveModal( string name )
	{
		// GameObject.Find sees only active objects, so a panel that exists but is inactive is not
		// found and a new object is made instead.
		var g = GameObject.Find( name );
		if(g == null) {
			// First throws when no type in this assembly has that exact name and implements the
			// panel interface.
			var type = GetType().Assembly.GetTypes().First( t => t.Name == name && typeof( ICoreModalControl ).IsAssignableFrom( t ) );
			g = new GameObject( name );
			g.AddComponent( type );
		}
		ActiveModal( g );
	}

	private IEnumerator Open( ICoreModalControl modal, GameObject below )
	{
		yield return modal.OnLoadAsset();
		modal.OnPreOpen( below );
		yield return modal.OnOpen();
	}

	/// <summary>
	/// 一番上のパネルを閉じ、下のパネルを開き直す
	/// </summary>
	public void CloseModal()
	{
		StartCoroutine( Close() );
	}

	private IEnumerator Close()
	{
		var modal = _top;
		if(modal == null) yield break;
		yield return modal.OnClose();
		_modals.Remove( modal );
		modal.GetGameObject().SetActive( false );
		// The panel now on top is reopened through OnOpen only; OnLoadAsset and OnPreOpen are not
		// run again.
		if(_top != null) yield return _top.OnOpen();
	}

	/// <summary>
	/// 開いているパネルを全て閉じてからノードを進める
	/// </summary>
	public void RestorModalGoNode( string name )
	{
		StartCoroutine( RestorGoNode( name ) );
	}

	private IEnumerator RestorGoNode( string name )
	{
		// Closes panels from the top down, one after another, and moves the route only after the
		// stack is empty.
		while(_top != null) {
			var modal = _top;
			yield return modal.OnClose();
			_modals.Remove( modal );
		}
		CoreSystem.RootManager.RootManager.Instance.GoNextNode( name );
	}

	/// <summary>
	/// パネルの積み上げを空にする
	/// </summary>
	public void resetModal()
	{
		// Drops every entry without calling OnClose on any panel or touching their objects.
		_modals.Clear();
	}

	/// <summary>
	/// 一番上のパネルの入力を通す(true)、止める(false)
	/// </summary>
	public void SetLock( bool b, GameObject select = null )
	{
		// With no panel open this does nothing; only the top panel's input is changed.
		if(_top != null) _top.SetRaycastEnabled( b );
	}

	public void setLock( bool b, string name )
	{
		SetLock( b );
	}

	/// <summary>
	/// フィルター制御を外部で行う場合の入力停止
	/// </summary>
	public void SetLockAlt()
	{
		SetLock( false );
	}
}

/// <summary>
/// スキップ可能な時間待ち（ゲーム内時間）
/// </summary>
public class WaitForSecondsSkip : CustomYieldInstruction
{
	private float _end;

	public WaitForSecondsSkip( float time )
	{
		// Time.time is scaled game time, so the wait stretches when timeScale is lowered and does
		// not end while it is 0.
		_end = Time.time + time;
	}

	public override bool keepWaiting { get { return Time.time < _end; } }
}

namespace CoreSystem
{
	/// <summary>
	/// モーダルの開始を遅らせるパネルの印
	/// </summary>
	public interface IModalStartDelay
	{
	}
}

namespace CoreSystem.Control
{
	/// <summary>
	/// モーダルコントロールが開閉するパネル
	/// </summary>
	public interface ICoreModalControl
	{
		IEnumerator OnLoadAsset();
		void OnPreOpen( GameObject robj );
		IEnumerator OnOpen();
		IEnumerator OnClose();
		void SetRaycastEnabled( bool b );
		GameObject GetGameObject();
	}
}
