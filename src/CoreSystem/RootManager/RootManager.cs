/*
 * Moves the game through a graph of nodes read from the RootManager text asset in Resources.
 * Entering a node records it in the user save's route data, runs its event methods by name, and
 * either loads the scene chosen for it or falls through to its default node. Awake builds the save
 * and game data and the event list, Start enters the node the save holds as current, and
 * GoNextNode leaves the current node for a named branch or for one an event picked. Event classes,
 * found by attribute, read the node through SetNode and steer the route through nextNode and their
 * return values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CoreSystem.RootManager
{
	/// <summary>
	/// ルートマネージャー
	/// ゲームの開始点で、ノードからノードへゲームを進める
	/// </summary>
	public class RootManager : MonoBehaviour
	{
		[DataContract]
		public class GameVersions
		{
			[DataMember] public string optionString = "";
		}

		//ファイル1つ分のノード
		[DataContract]
		public class NodeFile
		{
			[DataMember] public string file = "";
			[DataMember] public List<RootManagerDataNode> nodes = new List<RootManagerDataNode>();
		}

		//Resources/RootManager.json の内容
		[DataContract]
		public class NodeSystemDatas
		{
			[DataMember] public GameVersions gameVersions = new GameVersions();
			[DataMember] public List<NodeFile> files = new List<NodeFile>();
		}

		/// <summary>
		/// Set to true in Start just before the saved node is entered; nothing here resets it.
		/// </summary>
		public static bool isStart = false;
		public static RootManager Instance { get; private set; }

		public NodeSystemDatas nodesystemdatas;
		public DummyDataSetBase dummyDataSet;		//デバッグ用のプリセット
		public DummyMonitorSetBase dummyMonitorSet;	//デバッグ用のモニター

		private RootManagerDataNode _currentNode;
		private DefaultRootClass _rootClass = new DefaultRootClass();
		/// <summary>
		/// Index 0 is always the default event class; the branch pick in GoNextNode and the skip
		/// check in EnterNode ask only that one, while named node events may be found in any entry.
		/// </summary>
		private List<RootManagerEvent> _events;	//先頭がDefaultNodeEventClass

		/// <summary>
		/// Read through GameDataSaveSet.Instance on each use, so route data from a loaded or
		/// restored save is picked up without rebinding.
		/// </summary>
		private RootManagerSaveSet _save { get { return GameDataSaveSet.Instance.rootManagerSaveSet; } }

		void Awake()
		{
			Instance = this;
			// Order matters: the save set must exist before GameDatas receives it, and the event
			// list must be built before Start enters a node.
			JunctionSet.Initialize();
			GameDataSaveSet.Initialize();
			GameDatas datas = GameDatas.GetInstance( new GameDatasData<SystemDataSet> { saves = new SystemDataSet() }, GameDataSaveSet.Instance );
			datas.GameDatasInit();
			datas.appendDatas = datas.LoadAppendFile();
			nodesystemdatas = JsonConvert.DeserializeObject<NodeSystemDatas>( Resources.Load<TextAsset>( "RootManager" ).text );
			_events = new List<RootManagerEvent> { new DefaultNodeEventClass() };
			// Every type in this assembly that carries RootManagerEventAttribute is made with its
			// parameterless constructor and must derive from RootManagerEvent, or the cast throws.
			_events.AddRange( GetType().Assembly.GetTypes()
				.Where( t => t.GetCustomAttribute<RootManagerEventAttribute>() != null )
				.Select( t => (RootManagerEvent)Activator.CreateInstance( t ) ) );
			if(dummyDataSet != null) {
				dummyDataSet.LoadCallBack();
				dummyDataSet.AwakeCallBack();
			}
		}

		void Start()
		{
			isStart = true;
			StartProcess();
			if(dummyDataSet != null) dummyDataSet.StartCallBack();
		}

		void Update()
		{
			if(dummyMonitorSet != null && dummyMonitorSet.Enabled) dummyMonitorSet.UpdateCallBack();
		}

		public RootManagerDataNode GetCurrentNode()
		{
			return _currentNode;
		}

		/// <summary>
		/// セーブの現在ノードに入る
		/// 新規のセーブならguid "start"、ロード後(1)はセーブした時のノード
		/// </summary>
		public void StartProcess( int mode = 0 )
		{
			// mode is only logged; a new save and a loaded one both enter whatever guid the save's
			// currentNode holds.
			CDebug.Logx( CDEnum.ROOT, "RootManager.StartProcess({0}) = {1}", mode, _save.currentNode.guid );
			EnterNode( _save.currentNode.guid );
		}

		/// <summary>
		/// 今のノードを出て（一時フラグとロード済みを戻す）、その名前の分岐先（無ければ "next"）のノードに入る
		/// </summary>
		public void GoNextNode( string name )
		{
			// Needs a node to have been entered first, since node is used below without a null
			// check.
			RootManagerDataNode node = _currentNode;
			// nextNode is cleared before the exit events run, so only a choice made during this
			// exit counts.
			_save.nextNode.Reset();
			CallNodeEvents( node.nodePostEvent );
			RootManagerEvent ev = _events[0];
			ev.SetNode( _save, node );
			ev.OnNodePostEvent();
			// The event's pick is taken only when it returns 1 and the picked guid is not "init";
			// otherwise the name is resolved through the current node's own branches.
			bool chosen = ev.OnTagEventPost() == 1 && _save.nextNode.guid != "init";
			_save.over = "";
			// Per-node temporary values are cleared before the next node is entered, so its events
			// start from empty strings.
			_save.overflag = new string[4] { "", "", "", "" };
			GameDatas.isLoaded = false;
			EnterNode( chosen ? _save.nextNode.guid : node.GetNodeGuid( name ) );
		}

		/// <summary>
		/// ノードの名前からguidを取得（fileを指定すればそのファイルから）
		/// </summary>
		public static string GetNameToGuid( string name, string file = "" )
		{
			RootManagerDataNode node = Instance.nodesystemdatas.files
				.Where( f => file == "" || f.file == file )
				.SelectMany( f => f.nodes )
				.FirstOrDefault( n => n.Name == name );
			// Gives the first match in file order, or an empty string when none matches; an empty
			// file argument searches every file.
			return node == null ? "" : node.guid;
		}

		private void EnterNode( string guid )
		{
			NodeFile file = nodesystemdatas.files.FirstOrDefault( f => f.nodes.Any( n => n.guid == guid ) );
			// A guid found in no file stops here silently: the current node, the save and the
			// scene stay as they were.
			if(file == null) return;
			RootManagerDataNode node = file.nodes.First( n => n.guid == guid );
			_currentNode = node;
			_save.addInit();
			// The old current node becomes prevNode before currentNode is overwritten.
			_save.prevNode = new RootManagerSaveSet.isNodeData( _save.currentNode );
			_save.currentNode = new RootManagerSaveSet.isNodeData( guid, file.file );
			// Revisiting a recorded node raises its count; a first visit adds a new entry.
			var passed = _save.isNodes.Find( n => n.Contains( _save.currentNode ) );
			if(passed != null) passed.count++;
			else _save.isNodes.Add( new RootManagerSaveSet.isNodeData( _save.currentNode ) );
			_save.NodeName = node.Name;

			// The starter is the first public method of DefaultRootClass whose attribute id equals
			// the node's sceneType; there may be none.
			MethodInfo starter = typeof( DefaultRootClass ).GetMethods()
				.FirstOrDefault( m => m.GetCustomAttribute<RootManagerSceneTypeAttribute>()?.id == node.sceneType );
			// The node's own sceneName wins, then the starter's scene, else empty: a node with no
			// sceneName, sceneType 3 and a starter marked with id 3 and scene "TitleScene" gives
			// "TitleScene".
			_save.loadSceneName = !string.IsNullOrEmpty( node.sceneName ) ? node.sceneName
				: starter != null ? starter.GetCustomAttribute<RootManagerSceneTypeAttribute>().scene : "";
			CDebug.Logx( CDEnum.ROOT, "RootManager.EnterNode({0}:{1}) = {2}", file.file, node.Name, _save.loadSceneName );

			_rootClass.SetNode( _save, node );
			_rootClass.OnNodePreEvent();
			foreach(var ev in _events) ev.SetNode( _save, node );
			// A return of 1 skips this node: its events and scene are not run and its default
			// branch is entered, though the node is already recorded in the save.
			if(_events[0].OnTagEventPre() == 1) {
				EnterNode( node.GetDefaultGuid() );
				return;
			}
			// Pre events run before the main ones; blank parts are dropped by CallNodeEvents, so a
			// node with only one of the two still works.
			CallNodeEvents( node.nodePreEvent + ";" + node.nodeEvent );
			// Starters are called with no arguments and the result is cast to int, so they must
			// take no parameters and return int.
			int ret = starter == null ? 0 : (int)starter.Invoke( _rootClass, null );
			// Only a zero result together with a scene name loads a scene; anything else enters
			// the default branch at once, inside this same call.
			if(ret == 0 && _save.loadSceneName != "") SceneManager.LoadScene( _save.loadSceneName );
			else EnterNode( node.GetDefaultGuid() );
		}

		/// <summary>
		/// "名前;名前" のメソッドをイベントクラスから探して呼ぶ
		/// </summary>
		private void CallNodeEvents( string names )
		{
			// Names may be split by ';' or ',' and are trimmed, so " A; B,C ;" calls A, then B,
			// then C and ignores the blanks.
			foreach(var name in (names ?? "").Split( ';', ',' ).Select( s => s.Trim() ).Where( s => s != "" )) {
				// Each name goes to the first event object whose type has a public parameterless
				// method of that name; names that no event has are skipped without error.
				RootManagerEvent ev = _events.FirstOrDefault( e => e.GetType().GetMethod( name, Type.EmptyTypes ) != null );
				if(ev != null) ev.GetType().GetMethod( name, Type.EmptyTypes ).Invoke( ev, null );
			}
		}
	}

	//次のノードの選択肢
	[DataContract]
	public class OutNodes
	{
		[DataMember] public string name = "";
		[DataMember] public string guid = "";

		public OutNodes()
		{
		}

		public OutNodes( OutNodes d )
		{
			name = d.name;
			guid = d.guid;
		}
	}

	/// <summary>
	/// ノードのイベント文字列のメソッドを持つクラスの印
	/// </summary>
	[AttributeUsage( AttributeTargets.Class )]
	public class RootManagerEventAttribute : Attribute
	{
	}

	/// <summary>
	/// sceneTypeがidのノードに入った時に呼ぶメソッドの印（sceneは既定のシーン）
	/// </summary>
	[AttributeUsage( AttributeTargets.Method )]
	public class RootManagerSceneTypeAttribute : Attribute
	{
		public int id;
		public string name;
		public string scene;

		public RootManagerSceneTypeAttribute( int id, string name, string scene )
		{
			this.id = id;
			this.name = name;
			this.scene = scene;
		}
	}

	/// <summary>
	/// ノードのイベントクラスの基底
	/// </summary>
	public class RootManagerEventBase
	{
		protected RootManagerSaveSet _savenode;
		protected RootManagerDataNode _node;
		protected string[] _option;

		public virtual void SetNode( RootManagerSaveSet savenode, RootManagerDataNode node )
		{
			_savenode = savenode;
			_node = node;
			// ToArray makes a new array, so _option holds the options as they were at SetNode.
			_option = node.options.ToArray();
		}
	}

	/// <summary>
	/// ノードのタグで動くイベントクラス
	/// 戻り値1は、そのノードを飛ばす(Pre)、行き先を決めた(Post)
	/// </summary>
	public class RootManagerEvent : RootManagerEventBase
	{
		protected string _tag = "";
		protected int _return;

		public override void SetNode( RootManagerSaveSet savenode, RootManagerDataNode node )
		{
			base.SetNode( savenode, node );
			_tag = node.Tags;
			// _return goes back to 0 for each node, so OnTagEventPost gives 0 unless a subclass
			// sets it while handling this node.
			_return = 0;
		}

		public virtual void ParameterSetter( Dictionary<string, object> pam )
		{
		}

		public virtual void ParameterGetter( string name, object value )
		{
		}

		public virtual int OnNodeInitEvent()
		{
			return -1;
		}

		public virtual int OnNodePreEvent()
		{
			return -1;
		}

		public virtual int OnNodePostEvent()
		{
			return -1;
		}

		public virtual int OnTagEventPre()
		{
			return 0;
		}

		public virtual int OnTagEventPost()
		{
			return _return;
		}

		public bool IsTags( string tags, string tag )
		{
			// A substring test: with tags "skip,end", both "end" and "nd" match; null or empty
			// tags never match.
			return !string.IsNullOrEmpty( tags ) && tags.Contains( tag );
		}

		/// <summary>
		/// 次に入るノードをファイルとノード名で決める
		/// </summary>
		public void SetGoNode( string file, string nodeName )
		{
			// When the file has no node of that name, GetNameToGuid gives an empty guid, and that
			// is what gets stored.
			_savenode.nextNode.Set( RootManager.GetNameToGuid( nodeName, file ), file );
		}

		public void SetGoNodeGuid( string guid )
		{
			_savenode.nextNode.Set( guid );
		}
	}
}
