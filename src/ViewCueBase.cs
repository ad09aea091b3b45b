/*
 * Cue queue runner built on ViewBase, driven only when a subclass calls UpdateCall, because its
 * own Update is empty. Subclass tags do not raise a counter automatically; instead
 * StartCoroutineSynchronized wraps a coroutine between StartSynchronized and EndSynchronized so
 * the queue waits for it. A second counter lets the waitTag tag hold the queue until every
 * StartTagSynchronized has been matched by EndTagSynchronized. Cue text is split on SplitToken
 * into a 30-slot array.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using CoreSystem;
using CoreSystem.Control;
using CoreSystem.Expander;

/// <summary>
/// シーケンスコントローラーを拡張したベースクラス
/// 時間スキップ可能
/// </summary>
public abstract class ViewCueBase : ViewBase
{
	private Queue<string> _cueList;
	public Queue<string> cueList
	{
		get
		{
			if(_cueList == null) _cueList = new Queue<string>();
			return _cueList;
		}
	}

	private bool _isCueExec = false;
	public bool isCueExec { get { return _isCueExec; } }

	private bool _isStandBy = true;
	public bool isStandBy { get { return _isStandBy; } set { _isStandBy = value; } }

	private int _callCounter = 0;
	private int _tagCounter = 0;
	private float _waitCounter = 0;
	
	/// <summary>
	/// 呼び出しタグ
	/// </summary>
	public virtual void OnExecCue( string[] tag )
	{
	}

	void Awake()
	{
	}

	void Start()
	{
	}

	/// <summary>
	/// Call this once per frame, for example from a subclass Update, because each call counts a
	/// timer down by Time.deltaTime.
	/// </summary>
	protected void UpdateCall()
	{
		if(_isCueExec && _isStandBy) {
			ExecCueUpdate();
		}
	}

	/// <summary>
	/// 継承にセット後Update()を使わない
	/// </summary>
	void Update()
	{

	}

	void LateUpdate()
	{
	}

	void FixedUpdate()
	{
	}

	/// <summary>
	/// Actionをリセット
	/// </summary>
	public void ResetCue()
	{
		CDebug.Sys( "ViewBase.ResetCue" );
		cueList.Clear();
		_isCueExec = false;
		_waitCounter = 0;
		// The tag counter and the pause flag are left unchanged.
		_callCounter = 0;
	}
	/// <summary>
	/// タグセット
	/// </summary>
	public void AddCue( string s )
	{
		CDebug.Sys( "ViewBase.AddCue= " + s );
		cueList.Enqueue( s );
	}
	/// <summary>
	/// タグセット
	/// </summary>
	public void AddCue( string[] str )
	{
		foreach(var s in str) AddCue( s );
	}

	public UnityAction callback;
	/// <summary>
	/// キューをスタート
	/// </summary>
	public void ExecCue( UnityAction cb )
	{
		callback = cb;
		_isCueExec = true;
		CDebug.Sys( ("ViewBase.ExecCue({0}) = {1} _isCueExec = {2} _isStandBy = {3}").Params( cueList.Count, cb, _isCueExec, _isStandBy ).Magenta() );
	}
	public void ExecCue()
	{
		ExecCue( null );
	}

	protected void ExecCueStopEnd()
	{
		CDebug.Sys( "ViewBase." + this.gameObject.name + ".ExecCueUpdate.End= " + callback );
		_isCueExec = false;
		ResetCue();
		if(callback != null) {
			callback();
		}
		// The callback runs after the queue is reset and before the state becomes StandBy, so cues
		// it adds are kept.
		_isState = ViewStatus.StandBy;
	}

	protected char SplitToken = ' ';

	/// <summary>
	/// タグセットを語句に分解
	/// </summary>
	protected string[] GetParse( string s )
	{
		// A subclass can change SplitToken to split on another character; more than 30 words
		// throws IndexOutOfRangeException.
		string[] spt = s.Split( SplitToken );
		string[] ret = new string[30];
		for(int i = 0; i < spt.Length; i++) {
			if(spt[i] != null) ret[i] = spt[i].Trim();
		}
		return ret;
	}

	/// <summary>
	/// 専用コルーチンスタート
	/// </summary>
	protected Coroutine StartCoroutineSynchronized( IEnumerator e ) {
		CDebug.Sys( "StartCoroutineSynchronized= "+e );
		return StartCoroutine( CoroutineSynchronized( e ) );
	}
	/// <summary>
	/// 専用コルーチン
	/// </summary>
	private IEnumerator CoroutineSynchronized(IEnumerator e)
	{
		// The counter is raised before the inner enumerator starts and lowered after it finishes,
		// so ExecCueUpdate returns early on every frame in between. If this coroutine is stopped
		// midway, the counter stays raised until ResetSynchronized or WaitReleaser.
		StartSynchronized();
		yield return e;
		EndSynchronized();
	}

	/// <summary>
	/// 専用コルーチンのIEnumeratorの値をリセット
	/// </summary>
	public void ResetSynchronized()
	{
		_callCounter = 0;
		CDebug.Sys( "ResetSynchronized= "+ _callCounter);
	}
	/// <summary>
	/// 専用コルーチンフラグを立てる
	/// </summary>
	public int StartSynchronized()
	{
		CDebug.Sys( "StartSynchronized= " + _callCounter );
		return ++_callCounter;
	}
	/// <summary>
	/// 専用コルーチンフラグを終わらす
	/// </summary>
	public int EndSynchronized()
	{
		CDebug.Sys( "EndSynchronized= " + _callCounter );
		// Floors at zero and returns the value before decrementing: 2 returns 2 and leaves 1,
		// while 0 returns 0 and stays 0.
		if(_callCounter <= 0) return 0;
		return _callCounter--;
	}

	public void ResetTagSynchronized()
	{
		_tagCounter = 0;
		CDebug.Sys( "ResetTagSynchronized= " + _tagCounter );
	}
	public int StartTagSynchronized()
	{
		CDebug.Sys( "StartTagSynchronized= " + _tagCounter );
		return ++_tagCounter;
	}
	public int EndTagSynchronized()
	{
		CDebug.Sys( "EndTagSynchronized= " + _tagCounter );
		if(_tagCounter <= 0) return 0;
		return _tagCounter--;
	}

	/// <summary>
	/// ポーズされているキューを解除
	/// </summary>
	public void WaitReleaser()
	{
		// Any Wait state is released, including wait, pause, waitTime and waitTag timers, whatever
		// the pause flag holds; the tag counter is not reset.
		if(_isState == ViewStatus.Wait) {
			_isWait = false;
			_waitCounter = 0.0f;
			_callCounter = 0;
		}
	}
	/// <summary>
	/// キュー発行
	/// </summary>
	protected void ExecCueUpdate()
	{
		if(_callCounter > 0) return;
		// -2 from waitTag turns into zero once the tag counter reaches zero. Any other negative
		// value, such as -1 from "waitunlock pause", holds the queue.
		if(_waitCounter == -2 && _tagCounter == 0) _waitCounter = 0f;
		if(_waitCounter < 0) return;

		if(_waitCounter > 0) {
			_waitCounter -= Time.deltaTime;
			if(_waitCounter < 0) _waitCounter = 0;
			return;
		}
		else if(cueList.Count == 0) {
			ExecCueStopEnd();
			return;
		}

		CDebug.Sys( ("ViewBase.{0}.ExecCueUpdate = {1}").Params( this.gameObject.name, cueList.Count ).Magenta() );

		_isState = ViewStatus.Processing;
		// Clears the counters and the pause flag before draining; tracked coroutines are not
		// stopped here.
		_callCounter = 0;
		_waitCounter = 0;
		_isWait = false;

		while(cueList.Count > 0) {
			if(ExecTagPrimitive( cueList )) return;
		}
	}

	private bool _isWait;

	/// <summary>
	/// 仮想関数のキュータグのパース
	/// </summary>
	virtual protected bool ExecTagPrimitive( Queue<string> cl )
	{
		string[] tag = GetParse( cl.Dequeue() );
		CDebug.Sys( ("ViewBase.{0}.ExecCueUpdate.tag = {1}").Params( this.gameObject.name, tag[0] ).Magenta() );
		switch(tag[0]) {
			case "stop":
				ExecCueStopEnd();
				return true;
			case "wait":
				// wait and pause both need a number. Without one they only end this call, and the
				// next cue runs on the following call. pause also sets the pause flag.
				if(!string.IsNullOrEmpty( tag[1] )) {
					_waitCounter = float.Parse( tag[1], CultureInfo.InvariantCulture );
					_isWait = false;
					_isState = ViewStatus.Wait;
					CDebug.Sys( "ViewBase.wait= " + _callCounter + " time= " + _waitCounter );
				}
				return true;
			case "pause":
				if(!string.IsNullOrEmpty( tag[1] )) {
					_waitCounter = float.Parse( tag[1], CultureInfo.InvariantCulture );
					_isWait = true;
					_isState = ViewStatus.Wait;
					CDebug.Sys( "ViewBase.pause= " + _callCounter + " time= " + _waitCounter );
				}
				return true;
			case "waitTagReset":
				ResetTagSynchronized();
				CDebug.Sys( "ViewBase.waitTagReset= " + _tagCounter + " time= " + _waitCounter );
				return true;
			case "waitTag":
				// For example, after two StartTagSynchronized calls a waitTag holds the queue
				// until two EndTagSynchronized calls bring the counter to zero.
				_waitCounter = -2;
				_isState = ViewStatus.Wait;
				CDebug.Sys( "ViewBase.waitTag= " + _tagCounter + " time= " + _waitCounter );
				return true;
			case "waitunlock":
				if(!string.IsNullOrEmpty( tag[1] )) {
					if(tag[1] == "pause") {
						_waitCounter = -1f;
					}
					else {
						_waitCounter = float.Parse( tag[1], CultureInfo.InvariantCulture );
					}
				}
				_isWait = true;
				_isState = ViewStatus.Wait;
				CDebug.Sys( "ViewBase.waitTime= " + _callCounter + " time= " + _waitCounter );
				return true;
			case "waitTime":
				_waitCounter = float.Parse( tag[1], CultureInfo.InvariantCulture );
				_isState = ViewStatus.Wait;
				CDebug.Sys( "ViewBase.waitTime= " + _callCounter + " time= " + _waitCounter );
				return true;
			case "Lock":
			case "lock":
				CoreModalControl.Instance.SetLock( false );
				return true;
			case "unLock":
			case "unlock":
				// Both lower-case and camel-case spellings are accepted.
				CoreModalControl.Instance.setLock( true, tag[1] );
				return true;
			default:
				// Subclass tags return false, so the next cue runs in the same call. To make the
				// queue wait, the subclass must start its work through StartCoroutineSynchronized
				// or StartSynchronized.
				OnExecCue( tag );
				return false;
		}
	}

}
