/*
 * Drives the title's load list, options, quit dialog and first-time setting panel through console
 * clicks, then checks the returned screen text, engine flags and scene objects. Each menu path
 * ends outside the title, so the tests restart the player with World.Play on the same data folder
 * to return to the title while keeping saved slots and options. SaveAt fills slots first by
 * leaving the title along a named out-node and saving there.
 */
using CoreSystem;
using CoreSystem.RootManager;
using TitleScene;
using UnityEngine;
using Xunit;

public class TitleScreenTests
{
	/// <summary>Saves slot n at the node that out-node name leads to from the title (test data).</summary>
	static void SaveAt(string dir, int n, string name)
	{
		// Restarting on dir brings back the title with earlier slots kept; one Frame lets the node
		// change take effect before the slot is written.
		World.Play(dir);
		RootManager.Instance.GoNextNode(name);
		EngineHost.Frame();
		GameDatas.Instance.SaveUserDatas(n, (byte[])null);
	}

	[Fact]
	public void TheLoadListLoadsTheFilledSlots()
	{
		string dir = World.Fresh();
		SaveAt(dir, 1, "start");
		SaveAt(dir, 2, "debug");
		// Slots 1 and 2 now hold saves and slot 3 is empty, so the list shows two play times and
		// one dash placeholder.
		World.Play(dir);
		string list = ConsolePlayer.Command("click LoadButton");
		Assert.Contains("button Slot1: Slot 1 00:00:", list);
		Assert.Contains("button Slot2: Slot 2 00:00:", list);
		Assert.Contains("button Slot3: Slot 3 ----", list);
		// An empty slot leaves the screen unchanged, so its text equals the list's.
		Assert.Equal(list, ConsolePlayer.Command("click Slot3"));
		// After the load the save/load mode object must be gone.
		Assert.Contains("scene: AdvViews\nnode: Prologue\n", ConsolePlayer.Command("click Slot1"));
		Assert.Null(GameObject.Find("SaveLoadMode"));

		World.Play(dir);
		ConsolePlayer.Command("click LoadButton");
		Assert.Contains("node: DebugAdv\n", ConsolePlayer.Command("click Slot2"));

		World.Play(dir);
		ConsolePlayer.Command("click LoadButton");
		// Back returns input to the title and drops the slot buttons from the screen.
		string title = ConsolePlayer.Command("click Back");
		Assert.Contains("input: let through to TitleControl\n", title);
		Assert.DoesNotContain("Slot1", title);
	}

	[Fact]
	public void OptionsAreShownAndSavedByBack()
	{
		string dir = World.Fresh();
		World.Play(dir);
		// On a fresh folder the second system info line is empty.
		Assert.Contains("text SystemInfo2: \n", ConsolePlayer.Command("click OptionButton"));
		Assert.Contains("input: let through to TitleControl\n", ConsolePlayer.Command("click Back"));
		// Restarting on the same folder checks what Back left stored for the option screen.
		World.Play(dir);
		string screen = ConsolePlayer.Command("click OptionButton");
		Assert.Contains("text SystemInfo: Version 2.7.0 ", screen);
		Assert.Contains("text CurrentUser: User 0 \n", screen);
	}

	[Fact]
	public void TheQuitDialogQuitsOnYesAndReturnsOnNo()
	{
		World.Play();
		// The quit button opens a Yes/No dialog that No dismisses, giving input back to the title.
		Assert.Contains("button Yes: Yes\nbutton No: No\n", ConsolePlayer.Command("click QuitButton"));
		Assert.Contains("input: let through to TitleControl\n", ConsolePlayer.Command("click No"));
		ConsolePlayer.Command("click QuitButton");
		// After Yes the console gives no screen and the engine records the quit request.
		Assert.Null(ConsolePlayer.Command("click Yes"));
		Assert.True(EngineHost.quitRequested);
	}

	[Fact]
	public void InitStartOpensTheSettingPanel()
	{
		World.Play();
		string screen = ConsolePlayer.Command("click InitStartButton");
		Assert.Contains("input: let through to SettingControl\n", screen);
		Assert.Contains("text Message: Setting\n", screen);
		var uiPanel = (RectTransform)GameObject.Find("TitleControl/UiCanvas/UiPanel").transform;
		// The panel is moved to 0 so that Back restoring it to y 60 can be seen.
		uiPanel.anchoredPosition = new Vector2(0, 0);
		Assert.Contains("input: let through to TitleControl\n", ConsolePlayer.Command("click Back"));
		Assert.Equal(60f, uiPanel.anchoredPosition.y);
		Assert.Equal(TitleControl.TitleMode.standby, TitleControl.titleMode);

		// The setting panel's Start leads into the prologue like the title's own Start.
		ConsolePlayer.Command("click InitStartButton");
		Assert.Contains("scene: AdvViews\nnode: Prologue\n", ConsolePlayer.Command("click Start"));
	}
}
