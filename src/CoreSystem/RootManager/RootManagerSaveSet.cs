/*
 * Gathers route progress into one DataContract object for saving. It holds the current node and
 * scene names, temporary flags, the list of visited nodes, markers for the current, next and
 * previous nodes, and a recall dictionary keyed by string. The nested isNodeData class pairs a
 * file name with a node guid and a count.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.IO;

namespace CoreSystem.RootManager
{
	//下記の事柄を一元管理するためのデータクラス
	//  ・セーブ読み込み、ロード
	//  ・データベース
	[DataContract]
	public class RootManagerSaveSet
	{
		public enum NodeType
		{
			/// <summary>
			/// Both members are 0, so id == name is true.
			/// </summary>
			id = 0,
			name = 0
		}
		[DataContract]
		public class isNodeData
		{
			[DataMember]
			public string file;
			[DataMember]
			public string guid;
			[DataMember]
			public int count;
			public isNodeData()
			{
				this.Reset();
			}
			public isNodeData(isNodeData d)
			{
				this.Set(d);
			}
			public isNodeData(string d, string f)
			{
				this.Set(d, f);
			}
			public void Reset()
			{
				this.file = "";
				this.guid = "init";
				this.count = 0;
			}
			public void Set(isNodeData d)
			{
				// Path.GetFileNameWithoutExtension turns "dir/ch1.txt" into "ch1", so Contains
				// compares bare file names together with the guid.
				this.file = Path.GetFileNameWithoutExtension(d.file);
				this.guid = d.guid;
				this.count = d.count;
			}
			/// <summary>
			/// This overload keeps the existing file and resets count to 0.
			/// </summary>
			public void Set(string d)
			{
				this.guid = d;
				this.count = 0;
			}
			public void Set(string d, string f)
			{
				this.file = Path.GetFileNameWithoutExtension(f);
				this.guid = d;
				this.count = 0;
			}
			public bool Contains(isNodeData d)
			{
				return this.file == d.file && this.guid == d.guid;
			}
		}
		[DataMember]
		public string NodeName;
		[DataMember]
		public int loadmode;
		[DataMember]
		public int status;
		[DataMember]
		public string loadSceneName;
		[DataMember]
		public string SaveName;
		[DataMember]
		public string SaveSubName;
		[DataMember]
		public string over;//ノードで起こっている間だけ一時的に変化するフラグ
		[DataMember]
		public string[] overflag;//処理中のフラグ情報（ノード終了後にリセットする）
		[DataMember]
		public int snapNode;//単純なデータノードの切り替わりでゲーム画面を切り替えたくない時のフラグ
		[DataMember]
		public int debug;//debugモードの情報を保管しておく変数の置き場
		[DataMember]
		public List<isNodeData> isNodes; //通過したノードを記録しておく変数
		[DataMember]
		public isNodeData currentNode;	//現在のノード情報
		[DataMember]
		public isNodeData nextNode;	//遷移先ノード情報
		[DataMember]
		public isNodeData prevNode;	//遷移元ノード情報
		[DataMember]
		public Dictionary<string, isNodeData> recallList; //Galleryなどの再生リストに登録されたノード情報
		public RootManagerSaveSet()
		{
			NodeName = "";
			loadmode = 0;
			status = 0;
			loadSceneName = "";
			SaveName = "";
			SaveSubName = "";
			over = "";
			overflag = new string[4] { "", "", "", "" };
			snapNode = -1;
			debug = -1;
			isNodes = new List<isNodeData>();
			// The constructor arguments are guid then file, so the current node starts at guid
			// "start" with an empty file. The next and previous nodes take Reset's guid "init".
			currentNode = new isNodeData("start", "");
			nextNode = new isNodeData();
			prevNode = new isNodeData();
			recallList = new Dictionary<string, isNodeData>();
		}
		/// <summary>
		/// Only a null list is replaced, for example after deserialization, which does not run the
		/// constructor; an existing list and its entries are kept.
		/// </summary>
		public void addInit()
		{
			if(isNodes == null)
			{
				isNodes = new List<isNodeData>();
			}
		}
	}
}
