/*
 * Abstract view behaviour that holds a status and a token for subclasses to set. Its parameterless
 * SetInitialize passes null to the abstract overload, the draw update is left to subclasses, and
 * its Unity message methods are empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using CoreSystem;
using CoreSystem.Control;
using CoreSystem.Expander;

/// <summary>
/// ロード禁止、モーダルパネル、アクティブにするパネルに付けるビヘイビア
/// </summary>
public abstract class ViewBase : ComponentsBase
{
	protected ViewStatus _isState;
	public ViewStatus isState { get { return _isState; } }
	protected string _Token;
	public string Token { get { return _Token; } }

	public enum ViewStatus { StandBy = 0, Processing, Wait }

	void Awake()
	{
	}

	void Start()
	{
	}

	void Update()
	{

	}

	void LateUpdate()
	{
	}

	void FixedUpdate()
	{
	}

	public void SetInitialize()
	{
		SetInitialize( null );
	}

	public abstract void SetInitialize( object obj );

	public abstract void DrawUpdate();
}
