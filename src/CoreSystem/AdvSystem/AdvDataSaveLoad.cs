using System;
using System.IO;
using System.Xml.Serialization;
using Ionic.Zlib;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace CoreSystem.AdvSystem
{
	public class AdvDataSaveLoad
	{
		public object LoadFromBinaryFile(string path)
		{
			FileStream loadFile = new FileStream(path, FileMode.Open, FileAccess.Read);
			BinaryFormatter bin = new BinaryFormatter();
			object check = bin.Deserialize(loadFile);
			loadFile.Close();
			return check;
		}
		public void SaveToBinaryFile(object obj, string path)
		{
			FileStream myFST = new FileStream(path, FileMode.Create, FileAccess.Write);
			// バイナリフォーマッタオブジェクトを作成する
			BinaryFormatter myBF = new BinaryFormatter();
			// シリアライズを行う
			myBF.Serialize(myFST, obj);
			// ファイルを閉じる
			myFST.Close();
		}
		public object LoadFromBinaryResources(string path)
		{
			UnityEngine.Object resFile = Resources.Load(path);
			TextAsset textAsset = resFile as TextAsset;

			MemoryStream ms = new MemoryStream(textAsset.bytes);
			BinaryFormatter bin = new BinaryFormatter();
			object check = bin.Deserialize(ms);
			ms.Close();
			return check;
		}
	}
}
