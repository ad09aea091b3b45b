/*
 * Shared helpers: debug logging to the Unity console with a category prefix, a recursive list of
 * child objects, a draw-update interface, readers for the screen resolution, and string and
 * bool-array extensions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CoreSystem
{
	/// <summary>
	/// ログの分類
	/// </summary>
	public enum CDEnum
	{
		DATASET,
		DATA,
		ROOT,
		UNIT
	}

	/// <summary>
	/// デバッグログ
	/// </summary>
	public static class CDebug
	{
		public static void Logx( CDEnum e, string format, params object[] args )
		{
			// The enum prints by name, so Logx(CDEnum.ROOT, "go {0}", "a") logs "[ROOT] go a".
			Debug.Log( "[" + e + "] " + format.Params( args ) );
		}

		public static void Logx( string s )
		{
			Debug.Log( s );
		}

		public static void Sys( string format, params object[] args )
		{
			Debug.Log( "[SYS] " + format.Params( args ) );
		}
	}

	/// <summary>
	/// 子オブジェクトをすべて取得
	/// </summary>
	public static class GetAllChildren
	{
		public static List<GameObject> GetAll( GameObject obj )
		{
			var list = new List<GameObject>();
			foreach(Transform child in obj.transform) {
				list.Add( child.gameObject );
				// Depth first: each child comes before its own descendants and the next sibling;
				// for A with children B (which has child D) and C, GetAll(A) gives B, D, C, and A
				// itself is left out.
				list.AddRange( GetAll( child.gameObject ) );
			}
			return list;
		}
	}

	/// <summary>
	/// パネルから描画更新を呼ばれるもの
	/// </summary>
	public interface ICallUpdareDraw
	{
		void OnCallUpdareDraw();
	}

	/// <summary>
	/// 画面の解像度
	/// </summary>
	public static class FullScreenSet
	{
		public static int currentWidth { get { return Screen.currentResolution.width; } }
		public static int currentHeight { get { return Screen.currentResolution.height; } }
		public static int currentRateRatio { get { return Screen.currentResolution.refreshRate; } }
	}
}

/// <summary>
/// 文字列と配列の拡張
/// </summary>
public static class CoreExtensions
{
	/// <summary>
	/// 書式に引数を埋める（引数なしならそのまま）
	/// </summary>
	public static string Params( this string format, params object[] args )
	{
		// With no arguments the text is not passed to string.Format, so a plain message containing
		// braces does not throw a FormatException.
		return args == null || args.Length == 0 ? format : string.Format( format, args );
	}

	public static string Red( this string s )
	{
		return "<color=red>" + s + "</color>";
	}

	public static string Magenta( this string s )
	{
		return "<color=magenta>" + s + "</color>";
	}

	/// <summary>
	/// bool配列を "0101" の文字列にする
	/// </summary>
	public static string SetBools( this bool[] b )
	{
		// One character per element, in order: { true, false, true } gives "101".
		return new string( b.Select( x => x ? '1' : '0' ).ToArray() );
	}

	/// <summary>
	/// "0101" の文字列をbool配列にする
	/// </summary>
	public static bool[] ToBools( this string s )
	{
		// Any character other than '1' becomes false, so "1x1" gives true, false, true.
		return s.Select( c => c == '1' ).ToArray();
	}
}
