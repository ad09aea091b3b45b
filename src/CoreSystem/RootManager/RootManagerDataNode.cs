/*
 * Holds one node of the route graph as a DataContract record. It carries scene, event, BGM and
 * load-image settings, plus a list of outgoing links, each with a name and a target guid. Set
 * resets the fields to defaults, and the copy constructor and setData build new lists for links
 * and options. The lookup methods choose a link's guid by name, falling back to the link named
 * "next".
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CoreSystem.RootManager
{
	//路線分岐の1ノード分
	[DataContract]
	public class RootManagerDataNode
	{
		[DataMember]
		public int id;			//番号(JSON内の書かれた順番)
		[DataMember]
		public int group;		//属するグループ番号(今はつかってにゃい)
		[DataMember]
		public string Name = "";		//このノードの名前
		[DataMember]
		public List<OutNodes> outNode;	//次のノードの選択肢用の名称リストと必要そうな情報
		[DataMember]
		public int saveTitle;	//セーブ時のタイトルをシーン(0)かノード(1)か
		[DataMember]
		public string Tags = "";		//タグやイベントで使う追加のタグ文字列
		[DataMember]
		public string sceneEvent = "";  //ノードに付随するシーンのためのイベント
		[DataMember]
		public string sceneName = "";
		[DataMember]
		public int sceneType;	//sceneNameの中に記載されているシーンにジャンプする場合にどう処理するか
		[DataMember]
		public int flagType;
		[DataMember]
		public bool overthrow;	//sceneOptionの強制上書き
		[DataMember]
		public List<string> options;
		[DataMember]
		public string sceneOption;	//sceneNameの中に記載されているシーンに与える文字列
		[DataMember]
		public string nodeEvent = "";	//ノード通過時に起動するイベント
		[DataMember]
		public bool loadImage;		//ロード用Imageを出力する
		[DataMember]
		public string loadImageFile = "";
		[DataMember]
		public string MainBgm = "";		//新規でBGMを再生する場合は、ファイル名を指定
		[DataMember]
		public float fadeInBgm = 0.5f;
		[DataMember]
		public float fadeOutBgm = 0.5f;
		[DataMember]
		public bool restorBgm;		//元々流れていたBGMを再起動するか（nodeが終了した時に再開する）
		[DataMember]
		public bool stopBgm;
		[DataMember]
		public string memo = "";			//データベースに載せるメモ
		[DataMember]
		public bool nodeEnable = true;		//ノードを機能させるかどうか
		[DataMember]
		public string guid = "";			//ノードのguid
		[DataMember]
		public int nodeModeType;
		[DataMember]
		public bool skipScreen;
		[DataMember]
		public int skipNode;
		[DataMember]
		public bool systemNode;
		[DataMember]
		public string subFile;
		[DataMember]
		public string nodePreEvent = "";
		[DataMember]
		public string nodePostEvent = "";
		public RootManagerDataNode()
		{
			// Going through Set means a freshly constructed node has empty outNode and options
			// lists rather than null ones.
			this.Set(0, "");
		}
		public RootManagerDataNode(int id, string guid)
		{
			this.Set(id, guid);
		}
		/// <summary>
		/// Set does not touch fadeInBgm or fadeOutBgm, so after construction they keep their field
		/// initial value of 0.5.
		/// </summary>
		public void Set(int id, string guid)
		{
			this.id = id;
			this.group = 0;
			this.Name = "";
			this.outNode = new List<OutNodes>();

			this.saveTitle = 0;
			this.Tags = "";
			this.sceneEvent = "";
			this.sceneName = "";
			this.sceneType = 0;
			this.flagType = 0;
			this.overthrow = false;
			this.options = new List<string>();
			this.sceneOption = "";

			this.nodeEvent = "";

			this.loadImage = false;
			this.loadImageFile = "";
			this.MainBgm = "";
			this.restorBgm = false;
			this.stopBgm = false;
			this.nodeModeType = 0;
			this.skipScreen = false;
			this.nodeEnable = true;
			this.skipNode = 0;
			this.systemNode = false;
			this.memo = "";
			this.subFile = "";
			this.nodePreEvent = "";
			this.nodePostEvent = "";
			this.guid = guid;
		}
		/// <summary>
		/// id and guid are copied here because setData does not copy them. The remaining fields
		/// come from setData.
		/// </summary>
		public RootManagerDataNode(RootManagerDataNode d)
		{
			this.id = d.id;
			this.guid = d.guid;
			this.setData(d);
		}

		public string GetDefaultGuid(string def = "")
		{
			// With no links, the caller's default is returned. Otherwise the link named "next"
			// wins, else the first link. For example, links [a, next] give next's guid, and links
			// [a, b] give a's guid.
			if (this.outNode.Count > 0)
			{
				int i = outNode.FindIndex((OutNodes a) => { return a.name == "next"; });
				if(i != -1)
				{
					def = outNode[i].guid;
				}
				else
				{
					def = outNode[0].guid;
				}
			}
			return def;
		}

		public string GetNodeGuid(string name)
		{
			string res = "";
			// An exact name match comes first, then "next". If neither exists, the result is an
			// empty string, not null.
			int i = this.outNode.FindIndex((OutNodes a) => { return a.name == name; });
			if( i != -1)
			{
				res = this.outNode[i].guid;
			}
			else
			{
				i = outNode.FindIndex((OutNodes a) => { return a.name == "next"; });
				if (i != -1)
				{
					res = outNode[i].guid;
				}
			}
			CDebug.Logx(CDEnum.ROOT, "GetNodeGuid({0}) = {1}".Params(name, res));
			return res;
		}
		/// <summary>
		/// A one-argument call binds to the overload above, since C# prefers the candidate that
		/// needs no default argument filled in. This overload runs only when def is passed
		/// explicitly.
		/// </summary>
		public string GetNodeGuid(string name, string def = "")
		{
			for(int k = 0; k < this.outNode.Count; k++)
			{
				// Every link's name and guid is logged before the search.
				CDebug.Logx(CDEnum.ROOT, "GetNodeGuid({0}) = {1}".Params(this.outNode[k].name, this.outNode[k].guid));
			}
			string res = "";
			int i = this.outNode.FindIndex((OutNodes a) => { return a.name == name; });
			if (i != -1)
			{
				res = this.outNode[i].guid;
			}
			else
			{
				// The fallback chain is name, then def, then "next". For example, with links
				// [next, alt], a name of "x" and a def of "alt" return alt's guid.
				i = outNode.FindIndex((OutNodes a) => { return a.name == def; });
				if (i != -1)
				{
					res = outNode[i].guid;
				}
				else
				{
					i = outNode.FindIndex((OutNodes a) => { return a.name == "next"; });
					if (i != -1)
					{
						res = outNode[i].guid;
					}
				}
			}
			return res;
		}

		public bool IsOutNode(string name)
		{
			// This is true only if some link's name equals the given name exactly.
			return this.outNode.Find((OutNodes a) => { return a.name == name; }) != null;
		}

		public void setData(RootManagerDataNode d)
		{
			this.group = d.group;
			this.Name = d.Name;

			// Both lists are rebuilt, so this node never shares a list object with d; links are
			// copied one by one through the OutNodes copy constructor. d.outNode and d.options
			// must be non-null, or this step throws.
			this.outNode = new List<OutNodes>();
			foreach (OutNodes data in d.outNode)
			{
				this.outNode.Add(new OutNodes(data));
			}
			this.saveTitle = d.saveTitle;
			this.Tags = d.Tags;
			this.sceneEvent = d.sceneEvent;
			this.sceneName = d.sceneName;
			this.sceneType = d.sceneType;
			this.flagType = d.flagType;
			this.overthrow = d.overthrow;
			this.options = new List<string>(d.options);
			this.sceneOption = d.sceneOption;

			this.nodeEvent = d.nodeEvent;

			this.loadImage = d.loadImage;
			this.loadImageFile = d.loadImageFile;
			this.MainBgm = d.MainBgm;
			this.fadeInBgm = d.fadeInBgm;
			this.fadeOutBgm = d.fadeOutBgm;
			this.restorBgm = d.restorBgm;
			this.stopBgm = d.stopBgm;
			this.nodeModeType = d.nodeModeType;
			this.skipScreen = d.skipScreen;
			this.nodeEnable = d.nodeEnable;
			this.skipNode = d.skipNode;
			this.systemNode = d.systemNode;
			this.memo = d.memo;
			this.subFile = d.subFile;
			this.nodePreEvent = d.nodePreEvent;
			this.nodePostEvent = d.nodePostEvent;
		}
	}
}
