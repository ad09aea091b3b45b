/*
 * Static helpers build lists and arrays of a given length, filled with one shared value, new
 * instances or defaults. Other helpers make element-by-element copies, turn a few ASCII symbols
 * into full-width ones, and pad or trim a list to a required count. Every helper returns a new
 * collection except SetList, which returns its input unchanged when the count already matches.
 */
using System;
using System.Linq;
using System.Collections.Generic;

public class DataSetDef
{
	/// <summary>
	/// 指定した値でListを初期化
	/// </summary>
	public static List<T> SetInitialize<T>(int cnt, T n)
	{
		//indexの部分の配列を作る
		List<T> parentList_int = new List<T>();
		for (int k = 0; k < cnt; k++)
		{
			// Every slot gets the same n, so for a reference type all entries point to one object.
			parentList_int.Add(n);
		}
		return parentList_int;
	}

	/// <summary>
	/// new()制約でListを初期化
	/// </summary>
	public static List<T> SetInitialize<T>(int cnt) where T : new()
	{
		//indexの部分の配列を作る
		List<T> parentList_int = new List<T>();
		for (int k = 0; k < cnt; k++)
		{
			// Each slot gets its own new instance, unlike the overload that takes a value.
			parentList_int.Add(new T());
		}
		return parentList_int;
	}

	/// <summary>
	/// new()制約でListを初期化
	/// </summary>
	public static List<T> SetInitializeNull<T>(int cnt) where T : new()
	{
		//indexの部分の配列を作る
		List<T> parentList_int = new List<T>();
		for (int k = 0; k < cnt; k++)
		{
			// Fills with default(T), so class types get null entries and value types get zeroes.
			parentList_int.Add(default(T));
		}
		return parentList_int;
	}

	/// <summary>
	/// 指定した値で配列を初期化
	/// </summary>
	public static T[] SetInitializeArray<T>(int cnt, T n)
	{
		//indexの部分の配列を作る
		T[] cond = new T[cnt];
		for (int k = 0; k < cnt; k++)
		{
			cond[k] = n;
		}
		return cond;
	}

	/// <summary>
	/// new()制約で配列を初期化
	/// </summary>
	public static T[] SetInitializeArray<T>(int cnt) where T : new()
	{
		//indexの部分の配列を作る
		T[] cond = new T[cnt];
		for (int k = 0; k < cnt; k++)
		{
			cond[k] = new T();
		}
		return cond;
	}

	/// <summary>
	/// 配列のコピー
	/// </summary>
	public static T[] ArrayCopy<T>(T[] n)
	{
		// A shallow copy: reference elements are shared with the source array.
		T[] cond = new T[n.Length];
		for (int k = 0; k < n.Length; k++)
		{
			cond[k] = n[k];
		}
		return cond;
	}

	/// <summary>
	/// 値型のコピー
	/// </summary>
	public static List<T> ListCopy<T>(List<T> dat)
	{
		List<T> newData = new List<T>();
		foreach (var li in dat) newData.Add(li);
		return newData;
	}

	/// <summary>
	/// 値型のコピー
	/// </summary>
	public static T[] ListCopy<T>(T[] n)
	{
		T[] cond = new T[n.Length];
		for (int k = 0; k < n.Length; k++)
		{
			cond[k] = n[k];
		}
		return cond;
	}

	/// <summary>
	/// 参照型のコピー
	/// </summary>
	public static List<T> ListClassCopy<T>(List<T> dat) where T : class
	{
		List<T> newData = new List<T>();
		// Each element is passed to a T constructor that takes one argument; Activator throws
		// MissingMethodException if T has no such constructor.
		foreach (var li in dat) newData.Add((T)Activator.CreateInstance(typeof(T), li));
		return newData;
	}


	/// <summary>
	/// 半角ステートメントを全角へ変更
	/// </summary>
	public static string CheckStr(string str)
	{
		return str.Replace('=', '＝').Replace('/', '／').Replace(';', '；').Replace(" ", "\u3000");
	}

	//コードの簡潔化のため別途実装
	/// <summary>
	/// 指定のリストが生成されているか調べ、無ければ生成を行う
	/// </summary>
	public static List<T> SetList<T>(List<T> s, int cnt, T n)
	{
		List<T> newData;
		// When the count already matches, the same list instance is returned rather than a copy.
		if (s != null && s.Count == cnt) newData = s;
		else
		{
			newData = new List<T>();
			// Keeps existing items and pads with n, e.g. s with 2 items and cnt 4 keeps both and
			// adds n twice; s with 5 items and cnt 3 keeps the first three; a null s gives cnt
			// copies of n.
			for (int k = 0; k < cnt; k++) if (s != null && k < s.Count) newData.Add(s[k]); else newData.Add(n);
		}
		return newData;
	}

	public static List<T> SetList<T>(List<T> s, int cnt) where T : new()
	{
		List<T> newData;
		if (s != null && s.Count == cnt) newData = s;
		else
		{
			newData = new List<T>();
			// Same padding rule, but each missing slot gets its own new T.
			for (int k = 0; k < cnt; k++) if (s != null && k < s.Count) newData.Add(s[k]); else newData.Add(new T());
		}
		return newData;
	}
}
