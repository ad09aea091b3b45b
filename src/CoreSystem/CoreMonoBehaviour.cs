/*
 * A base class for core behaviours with a child-component lookup and a direct button click, plus
 * an attribute that names where a field's object lives. Bind walks the marked fields by reflection
 * and fills them in.
 */
using System;
using System.Reflection;
using UnityEngine;
using CoreSystem.Expander;
using CoreSystem.SoundManager;

namespace CoreSystem
{
	/// <summary>
	/// コアシステムのビヘイビアの基底クラス
	/// </summary>
	public abstract class CoreMonoBehaviour : MonoBehaviour
	{
		/// <summary>
		/// 表示中かどうか
		/// </summary>
		public bool IsShow { get; set; }

		public SoundManager5 soundManager { get { return SoundManager5.Instance; } }

		/// <summary>
		/// パスで子オブジェクトのコンポーネントを取得
		/// </summary>
		public T GetComponentFind<T>( string path )
		{
			var t = transform.Find( path );
			// The path is relative to this transform; when nothing is found, default(T) is
			// returned, which is null for reference types.
			return t == null ? default( T ) : t.GetComponent<T>();
		}

		/// <summary>
		/// オブジェクトのボタンをクリックする
		/// </summary>
		public static void ExecuteEventClick( GameObject g )
		{
			if(g == null) return;
			var b = g.GetComponent<ButtonExpander>();
			// Calls ButtonExpander.OnClick directly, without any input or raycaster check; an
			// object with no ButtonExpander is ignored.
			if(b != null) b.OnClick();
		}
	}

	/// <summary>
	/// エディタで割り当てるコンポーネントのパス
	/// "this" は自分、"a/b" は子のパス、"./X" はシーンのルートから
	/// </summary>
	[AttributeUsage( AttributeTargets.Field )]
	public class SetComponentAttribute : Attribute
	{
		public string path;

		public SetComponentAttribute( string path )
		{
			this.path = path;
		}

		/// <summary>
		/// オブジェクトの各コンポーネントの印の付いたフィールドを埋める（エディタが行う割り当ての代わり）
		/// </summary>
		public static void Bind( GameObject g )
		{
			// Only components on g itself are scanned, not on its children.
			foreach(var c in g.GetComponents<MonoBehaviour>()) {
				foreach(var f in c.GetType().GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic )) {
					var attr = f.GetCustomAttribute<SetComponentAttribute>();
					if(attr == null) continue;
					GameObject target;
					// "this" means g; "./X" looks X up with GameObject.Find, which sees only
					// active objects; any other path is found under g's transform.
					if(attr.path == "this") target = g;
					else if(attr.path.StartsWith( "./" )) target = GameObject.Find( attr.path.Substring( 2 ) );
					else target = g.transform.Find( attr.path )?.gameObject;
					// When nothing is found the field keeps its current value.
					if(target == null) continue;
					// GameObject fields get the object itself; any other field gets that object's
					// component of the field's type, which is null if it has none.
					f.SetValue( c, f.FieldType == typeof( GameObject ) ? target : (object)target.GetComponent( f.FieldType ) );
				}
			}
		}
	}
}
