/*
 * Reads and writes objects with BinaryFormatter, either to and from a file on disk or from a
 * TextAsset loaded through Unity Resources. File loads route each type name in the stream through
 * the nested SaveTypeBinder.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Ionic.Zlib;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace CoreSystem.AdvSystem
{
	public class AdvDataSaveLoad
	{
		public object LoadFromBinaryFile(string path)
		{
			using FileStream loadFile = new FileStream(path, FileMode.Open, FileAccess.Read);
			BinaryFormatter bin = new BinaryFormatter();
			// With this binder set, a stream that names a type the binder rejects throws
			// SerializationException and that type is not created.
			bin.Binder = new SaveTypeBinder();
			object check = bin.Deserialize(loadFile);
			loadFile.Close();
			return check;
		}
		public void SaveToBinaryFile(object obj, string path)
		{
			using FileStream myFST = new FileStream(path, FileMode.Create, FileAccess.Write);
			// バイナリフォーマッタオブジェクトを作成する
			BinaryFormatter myBF = new BinaryFormatter();
			// シリアライズを行う
			myBF.Serialize(myFST, obj);
			// ファイルを閉じる
			myFST.Close();
		}
		public object LoadFromBinaryResources(string path)
		{
			// If no asset exists at the path, or it is not a TextAsset, the 'as' cast yields null
			// and reading bytes throws.
			TextAsset textAsset = Resources.Load(path) as TextAsset;

			MemoryStream ms = new MemoryStream(textAsset.bytes);
			BinaryFormatter bin = new BinaryFormatter();
			object check = bin.Deserialize(ms);
			ms.Close();
			return check;
		}

		// セーブファイルから読む型は、このプログラムの型とジェネリックコレクションだけにする
		class SaveTypeBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName);
				// A type passes only if it resolves and either sits in the same assembly as this
				// class or is in the System.Collections.Generic namespace. For example, a List of
				// a game type passes, while a System.IO type is rejected.
				if (type == null || (type.Assembly != typeof(AdvDataSaveLoad).Assembly && type.Namespace != "System.Collections.Generic"))
				{
					throw new SerializationException("Type not allowed in a save file: " + typeName);
				}
				return type;
			}
		}
	}
}
