/*
 * Base behaviour that gives derived components shortcuts to the modal controller singleton, the
 * saved user, system and option data sets, a cached SelectedEventReciever on the same object, and
 * a FrontView found by hierarchy path; it can also set the index of a ButtonExpander.
 */
using UnityEngine;
using UnityEngine.Events;
using CoreSystem;
using CoreSystem.Expander;

/// <summary>
/// ビヘイビアの基底クラス
/// </summary>
public abstract class ComponentsBase : CoreMonoBehaviour
{
	public CoreModalControl modalControl { get { return CoreModalControl.Instance; } }
	protected UserDataSet _userData { get { return UserDataSet.Save; } }
	protected SystemDataSet _systemData { get { return SystemDataSet.Save; } }
	protected OptionDataSet _optoinData { get { return OptionSaveSet.Save; } }
	private SelectedEventReciever _selectedEventReciever;
	public SelectedEventReciever selectedEventReciever
	{
		get
		{
			// The lookup runs again whenever the cached value is null, so a missing component is
			// searched for on every access.
			_selectedEventReciever = _selectedEventReciever ?? GetComponent<SelectedEventReciever>();
			return _selectedEventReciever;
		}
	}

	/// <summary>
	/// ボタンのインデックスをセットする
	/// </summary>
	/// <param name="n">名前 this で自分</param>
	/// <param name="ix">index値</param>
	public void SetButtonIndex(string n,int ix)
	{
		// The literal "this" targets this object's own ButtonExpander, and any other string is
		// passed as a name to GetComponentFind; a missing component is skipped silently.
		if(n == "this")
		{
			var b = GetComponent<ButtonExpander>();
			if(b != null) b.buttonIndex = ix;
		}
		else
		{
			var b = GetComponentFind<ButtonExpander>( n );
			if(b != null) b.buttonIndex = ix;
		}
	}

	/// <summary>
	/// フロントシステムに直接アクセスリンク
	/// </summary>
	protected FrontView _FrontView
	{
		get
		{
			FrontView FV = null;
			// The path is searched on every access and nothing is cached; null is returned when
			// either the object or its FrontView is absent.
			var t = GameObject.Find( "CoreSystem/FrontCanvas" );
			if(t != null) FV = t.GetComponent<FrontView>();
			return FV;
		}
	}
}
