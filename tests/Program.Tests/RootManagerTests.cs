/*
 * Walks the route graph that RootManager loads from its node files, moving between nodes by
 * out-node names and checking the scene, the adventure data and the saved route state after each
 * step. Go asks for the next node and lets two frames pass before the assertions. World.Play
 * starts each run at the title node, from which out-nodes such as start, next, extra, debug and
 * tutorial lead on. The tests also cover node tags and node events, recollection mode, resuming
 * from a save, and the debug preset and monitor assets.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CoreSystem;
using CoreSystem.AdvSystem;
using CoreSystem.RootManager;
using ExtraScene;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RootManagerTests
{
	static RootManager Route => RootManager.Instance;
	static RootManagerSaveSet Save => GameDataSaveSet.Instance.rootManagerSaveSet;
	static AdvDataControlUser Adv => GameDataSaveSet.Instance.advDataControlUser;
	static string Scene => SceneManager.GetActiveScene().name;
	/// <summary>
	/// Searches the nodes of every loaded file by guid; First throws if no node has it, so the guid
	/// must exist in the test data.
	/// </summary>
	static RootManagerDataNode Node(string guid) => Route.nodesystemdatas.files.SelectMany(f => f.nodes).First(n => n.guid == guid);

	/// <summary>Goes on by an out-node; the next scene loads and starts.</summary>
	static void Go(string name)
	{
		Route.GoNextNode(name);
		EngineHost.Frame();
		EngineHost.Frame();
	}

	[Fact]
	public void TheStartMakesTheSaveSystemAndGoesToTheTitle()
	{
		string dir = World.Fresh();
		World.Play(dir);
		Assert.True(RootManager.isStart);
		Assert.NotNull(JunctionSet.Instance);
		// The first start writes the system save file under the save folder of the given
		// directory.
		Assert.True(File.Exists(Path.Combine(dir, "save", "systemdata.dat")));
		Assert.NotNull(GameDatas.Instance.appendDatas);
		Assert.Equal("", Route.nodesystemdatas.gameVersions.optionString);
		Assert.Equal("Title", Route.GetCurrentNode().Name);
		Assert.Equal("TitleScene", Scene);

		// The test expects the node's option, here TitleB, to name the scene that loads instead of
		// the usual one.
		Node("title").options = new List<string> { "TitleB" };
		Save.currentNode.Set("title");
		Route.StartProcess();
		EngineHost.Frame();
		Assert.Equal("TitleB", Scene);
	}

	[Fact]
	public void OutNodesLeadOnAndEveryNodeIsRecorded()
	{
		World.Play();
		Go("start");
		Assert.Equal("AdvViews", Scene);
		Assert.Equal("Prologue", Adv.filename);
		Assert.Equal(0, Adv.indexNum);
		Assert.Equal("prologue", Save.currentNode.guid);
		Assert.Equal("title", Save.prevNode.guid);
		// isNodes records every node reached in order, including the start node before the title.
		Assert.Equal(new[] { "start", "title", "prologue" }, Save.isNodes.Select(n => n.guid));
		// An unknown out-node name falls back to the "next" out-node, as NodeQueriesFallBackToNext
		// shows for single nodes.
		Go("no such out-node");
		Assert.Equal("Opening", Route.GetCurrentNode().Name);

		World.Play();
		Go("extra");
		Assert.Equal("ExtraScene", Scene);
		Assert.Equal("Special", Save.currentNode.file);
		Assert.Equal("rootnode", Route.GetCurrentNode().Name);
	}

	[Fact]
	public void EachSceneStarterSetsItsScene()
	{
		World.Play();
		Go("debug");
		Assert.Equal(("AdvViews", "debugfile", "label1"), (Scene, Adv.filename, Adv.jumplabel));
		Go("next");
		Go("tutorial");
		Assert.Equal(("AdvViews", "Tutorial", true), (Scene, Adv.filename, Adv.LockJump));
		Go("next");
		Go("start");
		Go("next");
		Assert.Equal(("MoviePlay", "opening"), (Scene, MoviePlayControl.movieName));
		Go("next");
		Assert.Equal(("AdvViews", "Chapter1"), (Scene, Adv.filename));
		var culture = CultureInfo.CurrentCulture;
		// Under a culture that writes decimals with a comma, the splash duration must still come
		// out as 2.5, so reading it does not follow the current culture.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Go("next");
		// Restored straight after the step so later code in this process runs under the usual
		// culture.
		CultureInfo.CurrentCulture = culture;
		Assert.Equal(("SplashScene", "logo", 2.5f, "jingle"), (Scene, SplashSceneControl.imageFile, SplashSceneControl.duration, SplashSceneControl.soundFile));
		Go("next");
		Assert.Equal("Title", Route.GetCurrentNode().Name);
		// The way back to Title passes through the subend node, which is recorded although it is
		// not current at the end.
		Assert.Contains(Save.isNodes, n => n.guid == "subend");
	}

	[Fact]
	public void AMovieIsPassedOverWhileTheJumpButtonIsLocked()
	{
		World.Play();
		Go("start");
		// With the jump button locked, the opening movie node is recorded but passed over, and the
		// route goes on to Chapter1.
		Adv.LockJumpButton = true;
		Go("next");
		Assert.Equal("Chapter1", Route.GetCurrentNode().Name);
		Assert.Contains(Save.isNodes, n => n.guid == "opening");
	}

	[Fact]
	public void AdvLocksAreReleasedOutsideAdvMovieAndSubNodes()
	{
		World.Play();
		Go("start");
		Adv.LockAutoButton = true;
		Go("next");
		// The lock survives the step into the movie node and the next adventure node, and is
		// cleared once the route reaches the splash node.
		Assert.True(Adv.LockAutoButton);
		Go("next");
		Go("next");
		Assert.False(Adv.LockAutoButton);

		var root = new DefaultRootClass();
		// For each of these node names OnNodePreEvent must leave the skip lock set, even though
		// the node's scene X is not an adventure scene.
		foreach (var name in new[] { "SubStart", "SubEnd", "MissionClear" })
		{
			Adv.LockSkip = true;
			root.SetNode(new RootManagerSaveSet { NodeName = name, loadSceneName = "X" }, new RootManagerDataNode());
			root.OnNodePreEvent();
			Assert.True(Adv.LockSkip);
		}
	}

	[Fact]
	public void InRecollectionASkipTaggedNodeIsPassedOver()
	{
		World.Play();
		// With recollection mode on, a node tagged skipRMode is passed over to its next node,
		// Opening.
		Node("prologue").Tags = "skipRMode;";
		Adv.RecollectionMode = true;
		Go("start");
		Assert.Equal("Opening", Route.GetCurrentNode().Name);

		World.Play();
		// World.Play gives fresh node data, so the tag is set again; without recollection mode the
		// route stops at Prologue.
		Node("prologue").Tags = "skipRMode;";
		Go("start");
		Assert.Equal("Prologue", Route.GetCurrentNode().Name);
	}

	[Theory]
	[InlineData(ExtraMode.ALL, "EoS;")]
	[InlineData(ExtraMode.H, "EoS;")]
	[InlineData(ExtraMode.ETC, "EoE;")]
	public void TheEndOfARecollectionGoesBackToTheSpecialRoot(ExtraMode mode, string tag)
	{
		World.Play();
		Go("start");
		// The tag goes on the current Prologue node; leaving it in recollection mode ends the
		// recollection: EoS does so for ALL and H, EoE for ETC.
		Route.GetCurrentNode().Tags = tag;
		Adv.RecollectionMode = true;
		ExtraControl.Extramode = mode;
		Go("next");
		Assert.Equal(("Special", "rootnode"), (Save.currentNode.file, Route.GetCurrentNode().Name));
	}

	[Fact]
	public void EndTagsOutsideRecollectionAreIgnoredAndReturnEndGoesToSubEnd()
	{
		World.Play();
		Go("start");
		// Without recollection mode EoS is ignored, but returnEnd sends the route through subend,
		// which leads on to Title.
		Route.GetCurrentNode().Tags = "EoS;returnEnd;";
		Go("next");
		Assert.Equal("subend", Save.prevNode.guid);
		Assert.Equal("Title", Route.GetCurrentNode().Name);

		var events = new DefaultNodeEventClass();
		events.SetNode(Save, new RootManagerDataNode { Tags = "startJump;" });
		// OnTagEventPost reports 1 for a node tagged startJump.
		Assert.Equal(1, events.OnTagEventPost());
	}

	[Fact]
	public void MethodsNamedInNodeEventsAreCalled()
	{
		World.Play();
		// nodeEvent lists method names separated by semicolons; each is called when the node
		// starts.
		Node("prologue").nodeEvent = "SetGameOver;ChkRMode;SetMenuBgm";
		Adv.RecollectionMode = true;
		Go("start");
		// These calls are expected to leave over as isRMode and the first overflag entry as
		// gameover; the next node, which has no events, clears both back to empty strings.
		Assert.Equal("isRMode", Save.over);
		Assert.Equal("gameover", Save.overflag[0]);
		Go("next");
		Assert.Equal("", Save.over);
		Assert.Equal(new[] { "", "", "", "" }, Save.overflag);
	}

	[Fact]
	public void LoadingASaveResumesItsNode()
	{
		World.Play();
		Go("start");
		Adv.indexNum = 12;
		// Slot 1 is saved at Prologue with index 12, and saveUserDatasStor keeps a copy for
		// RecallProcess below.
		GameDatas.Instance.SaveUserDatas(1, (byte[])null);
		GameDatas.Instance.saveUserDatasStor();
		Go("next");
		Assert.Equal("MoviePlay", Scene);

		// Loading the slot from the movie node returns to Prologue after one frame, with the saved
		// index and Adv.isLoaded set.
		GameDatas.Instance.LoadProcess(1);
		EngineHost.Frame();
		Assert.Equal(("Prologue", "AdvViews", 12, true), (Route.GetCurrentNode().Name, Scene, Adv.indexNum, Adv.isLoaded));

		Go("next");
		// RecallProcess restores the copy kept by saveUserDatasStor, again at index 12.
		GameDatas.Instance.RecallProcess();
		EngineHost.Frame();
		Assert.Equal(("Prologue", "AdvViews", 12), (Route.GetCurrentNode().Name, Scene, Adv.indexNum));
		Go("next");
		Go("next");
		// Two ordinary steps later the index starts at 0 and GameDatas.isLoaded is cleared.
		Assert.Equal(("Chapter1", 0, false), (Route.GetCurrentNode().Name, Adv.indexNum, GameDatas.isLoaded));
	}

	[Fact]
	public void ADebugPresetRunsItsCallbacksInOrder()
	{
		World.Fresh();
		var core = new GameObject("CoreSystem");
		// The object stays inactive until the preset is assigned, so RootManager's start code sees
		// the preset when the object is switched on.
		core.SetActive(false);
		core.AddComponent<CoreModalControl>();
		var route = core.AddComponent<RootManager>();
		var preset = ScriptableObject.CreateInstance<DummyDataSet2>();
		RootManager.isStart = false;
		route.dummyDataSet = preset;
		core.SetActive(true);
		// Switching the object on sets isStart at once; after one frame the preset's run has
		// cleared it again.
		Assert.True(RootManager.isStart);
		EngineHost.Frame();
		Assert.False(RootManager.isStart);
	}

	[Fact]
	public void AnEnabledMonitorMirrorsTheAdvDataEachFrame()
	{
		World.Play();
		var monitor = ScriptableObject.CreateInstance<DummyMonitorSet3>();
		Route.dummyMonitorSet = monitor;
		EngineHost.Frame();
		// A disabled monitor copies nothing, so idxs stays null.
		Assert.Null(monitor.idxs);
		monitor.Enabled = true;
		Adv.indexNum = 3;
		EngineHost.Frame();
		Assert.Equal(3, monitor.idxs.indexNum);
		Adv.indexNum = 4;
		EngineHost.Frame();
		Assert.Equal(4, monitor.idxs.indexNum);
	}

	[Fact]
	public void NodeQueriesFallBackToNext()
	{
		var node = new RootManagerDataNode();
		// With no out-nodes GetDefaultGuid gives the value passed in; with out-nodes it gives the
		// first one, until a "next" out-node exists, which then wins.
		Assert.Equal("def", node.GetDefaultGuid("def"));
		node.outNode.Add(new OutNodes { name = "a", guid = "ga" });
		Assert.Equal("ga", node.GetDefaultGuid());
		Assert.Equal("", node.GetNodeGuid("b"));
		// GetNodeGuid tries the second name when the first is missing; with no match and no "next"
		// it gives an empty string.
		Assert.Equal("ga", node.GetNodeGuid("b", "a"));
		node.outNode.Add(new OutNodes { name = "next", guid = "gn" });
		Assert.Equal("gn", node.GetDefaultGuid());
		Assert.Equal("ga", node.GetNodeGuid("a"));
		// Once "next" exists, any unmatched name, even with a missing fallback name, gives the
		// "next" guid.
		Assert.Equal("gn", node.GetNodeGuid("b"));
		Assert.Equal("gn", node.GetNodeGuid("b", "c"));
		Assert.True(node.IsOutNode("a"));
		Assert.False(node.IsOutNode("b"));

		node.fadeInBgm = 1.5f;
		node.fadeOutBgm = 2f;
		// The copy constructor copies the fade times and makes new OutNodes objects holding the
		// same guids.
		var copy = new RootManagerDataNode(node);
		Assert.Equal((1.5f, 2f), (copy.fadeInBgm, copy.fadeOutBgm));
		Assert.Equal(new[] { "ga", "gn" }, copy.outNode.Select(o => o.guid));
		Assert.NotSame(node.outNode[0], copy.outNode[0]);

		var passed = new RootManagerSaveSet.isNodeData("g", "nodes/Main.json");
		// file keeps only the file name of the path, without folder or extension.
		Assert.Equal("Main", passed.file);

		World.Play();
		Assert.Equal("subend", RootManager.GetNameToGuid("SubEnd"));
		// GetNameToGuid can be limited to one file: rootnode exists in Special but not in Main,
		// which gives an empty string.
		Assert.Equal("special-root", RootManager.GetNameToGuid("rootnode", "Special"));
		Assert.Equal("", RootManager.GetNameToGuid("rootnode", "Main"));
	}
}
