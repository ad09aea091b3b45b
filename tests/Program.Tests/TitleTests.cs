/*
 * Checks the title scene's layout, how input is gated by motions and modal locks, and what each
 * button leads to, plus the front fade and sound stops used around it. The helpers reach the one
 * TitleControl, whose GraphicRaycaster being enabled stands for title input being let through.
 * BackToTitle re-enters the title node on the running game, so settings changed beforehand show up
 * in a fresh layout. Tests go through console commands or direct calls on the core singletons,
 * then advance engine time to check timed results.
 */
using System.Collections;
using System.Linq;
using CoreSystem;
using CoreSystem.AdvSystem;
using CoreSystem.RootManager;
using CoreSystem.SoundManager;
using ExtraScene;
using TitleScene;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
	static AdvDataControlUser Adv => GameDataSaveSet.Instance.advDataControlUser;
	/// <summary>
	/// Single makes any test fail if zero or several title controls exist.
	/// </summary>
	static TitleControl Title => Object.FindObjectsOfType<TitleControl>().Single();
	static GraphicRaycaster TitleInput => Title.GetComponent<GraphicRaycaster>();

	static void Click(string name)
	{
		CoreMonoBehaviour.ExecuteEventClick(GameObject.Find(name));
	}

	/// <summary>Enters the Title node again, so that the title scene is laid out anew.</summary>
	static string BackToTitle()
	{
		// Setting the stored node and restarting the process re-enters the title without a new
		// world; waiting 5 seconds lets its open motion end.
		GameDataSaveSet.Instance.rootManagerSaveSet.currentNode.Set("title");
		RootManager.Instance.StartProcess();
		return ConsolePlayer.Command("wait 5");
	}

	/// <summary>A panel that counts its closes (test helper).</summary>
	public class ProbePanel : ControlBase
	{
		public int closed;
		/// <summary>
		/// Opening unlocks input at once, so the probe acts as a ready modal with no motion; closed
		/// counts each OnClose call.
		/// </summary>
		public override IEnumerator OnOpen() { OnUnlockInput(); yield break; }
		public override IEnumerator OnClose() { closed++; yield break; }
		public override void OnKeyUpdate() { }
	}

	[Fact]
	public void TheStartShowsTheTitle()
	{
		string screen = World.Play();
		Assert.StartsWith("scene: TitleScene\nnode: Title\ninput: let through to TitleControl\nbgm: title_bgm\n", screen);
		Assert.Contains("text GameText: Game Version 1.0.0 \n", screen);
		// The operating system text is read from the host, since it varies by machine.
		Assert.Contains("text SystemText: System Version 2.7.0 " + SystemInfo.operatingSystem + " Null Null Device/0MB 1920x1080@60Hz\n", screen);
		foreach (var name in new[] { "Start", "InitStart", "Load", "Extra", "Option", "Tutorial", "Debug", "Quit" }) Assert.Contains("button " + name + "Button:", screen);
	}

	[Fact]
	public void InputIsLetThroughOnlyOnceTheOpenMotionHasEnded()
	{
		World.Fresh();
		// The core scene is laid out without the console start, so the open motion can be watched
		// from its beginning.
		SceneLayout.Core();
		EngineHost.Run(1f);
		Assert.False(TitleInput.enabled);
		// Input is still off after 1 second and only on after 4 seconds in total.
		EngineHost.Run(3f);
		Assert.True(TitleInput.enabled);
	}

	[Fact]
	public void TheTitleClearsStateLeftFromEarlierPlay()
	{
		World.Play();
		// State from an earlier play is planted here; re-entering the title must reset every piece
		// of it.
		Adv.RecollectionMode = true;
		Adv.sceneLog.Add("line");
		ExtraControl.Extramode = ExtraMode.ETC;
		GameDataSaveSet.Instance.userControlDataSet.DialogQueue.Add("dialog");
		BackToTitle();
		Assert.False(Adv.RecollectionMode);
		Assert.Empty(Adv.sceneLog);
		Assert.Equal(ExtraMode.ALL, ExtraControl.Extramode);
		Assert.Empty(GameDataSaveSet.Instance.userControlDataSet.DialogQueue);
	}

	[Fact]
	public void StartPlaysTheStartMotionThenGoesToTheFirstNode()
	{
		World.Play();
		var view = Title.GetComponent<TitleView>();
		Click("StartButton");
		EngineHost.Run(0.25f);
		Assert.False(TitleInput.enabled);
		// The director plays the second timeline of the view's list, and a quarter second in the
		// panel has faded to about half.
		Assert.Same(World.Get<TimelineAsset[]>(view, "_timelineAsset")[1], Title.GetComponent<PlayableDirector>().playableAsset);
		Assert.Equal(0.5f, GameObject.Find("TitleControl/TitleCanvas/Title_Panel/Panel").GetComponent<CanvasGroup>().alpha, 1);
		// By 3 seconds the start path has reached the prologue with the front cover fully opaque
		// and only that node recorded.
		Assert.Contains("scene: AdvViews\nnode: Prologue\n", ConsolePlayer.Command("wait 3"));
		Assert.Equal(1f, GameObject.Find("CoreSystem/FrontCanvas").GetComponent<CanvasGroup>().alpha);
		Assert.Equal(new[] { "prologue" }, GameDataSaveSet.Instance.rootManagerSaveSet.isNodes.Select(n => n.guid));
	}

	[Fact]
	public void ExtraTurnsRecollectionOnAndGoesToTheSpecialRoot()
	{
		World.Play();
		// The extra root opens with input stopped and no BGM, and recollection mode set.
		Assert.StartsWith("scene: ExtraScene\nnode: rootnode\ninput: stopped\nbgm: \n", ConsolePlayer.Command("click ExtraButton"));
		Assert.True(Adv.RecollectionMode);
	}

	[Fact]
	public void TutorialAndDebugGoByTheirOutNodes()
	{
		World.Play();
		Assert.Contains("node: Tutorial\n", ConsolePlayer.Command("click TutorialButton"));
		World.Play();
		Assert.Contains("node: DebugAdv\n", ConsolePlayer.Command("click DebugButton"));
	}

	[Theory]
	[InlineData("demoadv", false)]
	[InlineData("demoslg", false)]
	[InlineData("full", true)]
	public void DemoTitlesHideTheFourthButton(string option, bool shown)
	{
		World.Play();
		// The option string is read when the title is laid out, so BackToTitle is needed to see
		// the fourth button appear or vanish; the quit button stays either way.
		RootManager.Instance.nodesystemdatas.gameVersions.optionString = option;
		Assert.Equal(shown, BackToTitle().Contains("button ExtraButton:"));
		Assert.Contains("button QuitButton:", ConsolePlayer.Screen());
	}

	[Fact]
	public void AClickWhileInputIsStoppedDoesNothing()
	{
		World.Play();
		Click("StartButton");
		// One frame after Start, its motion has stopped input, so the Extra click is refused and
		// the start path still reaches the prologue.
		EngineHost.Frame();
		string screen = ConsolePlayer.Command("click ExtraButton");
		Assert.StartsWith("input is stopped", screen);
		Assert.Contains("node: Prologue\n", screen);
	}

	[Fact]
	public void LocksDriveTheTopPanelsRaycaster()
	{
		World.Play();
		var modal = CoreModalControl.Instance;
		// SetLock(false) and SetLockAlt turn the top panel's raycaster off; SetLock(true), with or
		// without a button name, turns it on.
		modal.SetLock(false);
		Assert.False(TitleInput.enabled);
		modal.SetLock(true);
		Assert.True(TitleInput.enabled);
		modal.SetLockAlt();
		Assert.False(TitleInput.enabled);
		modal.setLock(true, "StartButton");
		Assert.True(TitleInput.enabled);
	}

	[Fact]
	public void ClosingAPanelReopensTheTitle()
	{
		World.Play();
		// Opening the setting modal moves input from the title's raycaster to its own.
		CoreModalControl.Instance.ActiveModal("SettingControl");
		EngineHost.Frame();
		Assert.False(TitleInput.enabled);
		Assert.True(GameObject.Find("SettingControl").GetComponent<GraphicRaycaster>().enabled);
		// The mode and panel position are left as a setting panel would leave them, so the close
		// path must restore both.
		TitleControl.titleMode = TitleControl.TitleMode.setting;
		var uiPanel = (RectTransform)GameObject.Find("TitleControl/UiCanvas/UiPanel").transform;
		CoreModalControl.Instance.CloseModal();
		ConsolePlayer.Command("wait 1.5");
		Assert.Null(GameObject.Find("SettingControl"));
		Assert.True(TitleInput.enabled);
		Assert.Equal(60f, uiPanel.anchoredPosition.y);
		Assert.Equal(TitleControl.TitleMode.standby, TitleControl.titleMode);
	}

	[Fact]
	public void GoingToANodeClosesEveryPanelFirst()
	{
		World.Play();
		var title = Title;
		var probe = new GameObject("Probe").AddComponent<ProbePanel>();
		CoreModalControl.Instance.ActiveModal(probe.gameObject);
		// Going to a node closes the open probe once and hides the title before the debug node is
		// entered.
		CoreModalControl.Instance.RestorModalGoNode("debug");
		Assert.Contains("node: DebugAdv\n", ConsolePlayer.Command("wait 1"));
		Assert.Equal(1, probe.closed);
		Assert.False(title.IsShow);

		World.Play();
		probe = new GameObject("Probe").AddComponent<ProbePanel>();
		CoreModalControl.Instance.ActiveModal(probe.gameObject);
		// After resetModal, CloseModal no longer reaches the probe, so its OnClose never runs.
		CoreModalControl.Instance.resetModal();
		CoreModalControl.Instance.CloseModal();
		EngineHost.Frame();
		Assert.Equal(0, probe.closed);
	}

	[Fact]
	public void TheFrontViewFadesOverTheTimeAndDelayGiven()
	{
		World.Play();
		var front = GameObject.Find("CoreSystem/FrontCanvas");
		var group = front.GetComponent<CanvasGroup>();
		var view = front.GetComponent<FrontView>();
		group.alpha = 1f;
		bool ended = false;
		// WaitFor wraps the returned Coroutine so the test can see when the fade ends.
		IEnumerator WaitFor(Coroutine c) { yield return c; ended = true; }
		// Fade of 1 second after a 0.5 second delay: alpha holds at 1 until 0.5 s, is about 0.5 at
		// 1.0 s, and reaches 0 by 1.6 s with the coroutine ended.
		view.StartCoroutine(WaitFor(view.OpenMotion(1f, 0.5f, view)));
		EngineHost.Run(0.5f);
		Assert.Equal(1f, group.alpha, 3);
		EngineHost.Run(0.5f);
		Assert.Equal(0.5f, group.alpha, 1);
		Assert.False(ended);
		EngineHost.Run(0.6f);
		Assert.Equal(0f, group.alpha);
		Assert.True(ended);
		// A 0.5 second close brings the cover back to fully opaque.
		view.CloseMotion(0.5f, view);
		EngineHost.Run(0.6f);
		Assert.Equal(1f, group.alpha);
	}

	[Fact]
	public void SystemSoundsStopWhileTheBgmGoesOnUntilItFadesOut()
	{
		World.Play();
		var sound = SoundManager5.Instance;
		var clip = Resources.Load<AudioClip>("title_bgm");
		// Zero fade times start the BGM at once; the system sound goes to the manager's last
		// AudioSource.
		sound.PlayBgm(clip, "theme", 0f, 0f);
		sound.PlaySystem(clip);
		var system = sound.gameObject.GetComponents<AudioSource>().Last();
		Assert.True(system.isPlaying);
		// StopAllwoBgm stops the system source but the BGM name stays set.
		sound.StopAllwoBgm();
		Assert.False(system.isPlaying);
		EngineHost.Frame();
		Assert.Equal("theme", sound.playingBgm);
		// A 1 second fade-out keeps the name through 0.5 s and clears it to empty after 1.1 s.
		sound.StopBgm(1f);
		EngineHost.Run(0.5f);
		Assert.Equal("theme", sound.playingBgm);
		EngineHost.Run(0.6f);
		Assert.Equal("", sound.playingBgm);
	}
}
