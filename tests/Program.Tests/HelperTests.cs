/*
 * Checks three groups of helpers: TextResource's per-language text tables, DataSetDef's collection
 * builders and copies, and the ControlBase panel helpers that walk a panel's children. The two
 * nested classes expose or count what ControlBase does, so each assertion reads the result
 * straight from them. World.Fresh gives an empty scene, and World.Play builds the running game,
 * which is what gives a new panel its FrontView link.
 */
using System.Collections;
using System.Collections.Generic;
using CoreSystem;
using CoreSystem.Expander;
using CoreSystem.RootManager;
using UnityEngine;
using Xunit;

public class HelperTests
{
	/// <summary>A panel that shows its front view link (test helper).</summary>
	public class Panel : ControlBase
	{
		/// <summary>
		/// Exposes the protected _FrontView field so the test can see what ControlBase linked on
		/// creation.
		/// </summary>
		public FrontView Front => _FrontView;
		public override IEnumerator OnOpen() { yield break; }
		public override IEnumerator OnClose() { yield break; }
		public override void OnKeyUpdate() { }
	}

	/// <summary>Counts its draw calls (test helper).</summary>
	public class Drawn : MonoBehaviour, ICallUpdareDraw
	{
		public int calls;
		/// <summary>
		/// CallUpdateDrawEvent calls this interface method; the count shows each component is
		/// reached exactly once.
		/// </summary>
		public void OnCallUpdareDraw() { calls++; }
	}

	[Fact]
	public void TextTablesAreReadMergedAndLookedUp()
	{
		World.Fresh();
		TextResource.Initialize("en");
		Assert.Equal("Hello", TextResource.Get("menu", "hello"));
		Assert.Equal("Help", TextResource.Get("menu", "help"));
		Assert.Equal("C\nD", TextResource.Get("menu", "multi", true));
		// A key with no entry gives an empty string rather than null.
		Assert.Equal("", TextResource.Get("menu", "missing"));
		// GetList gives the entries whose keys start with the prefix "he".
		Assert.Equal(new[] { "Hello", "Help" }, TextResource.GetList("menu", "he"));
		// After SetMode the same table name is read in the other language.
		TextResource.SetMode("fr");
		Assert.Equal("A;B", TextResource.Get("menu", "multi"));
		Assert.Equal("S", TextResource.Get("menu", "short"));

		// GetLoadCsv reads one named language's table whatever the current mode; a missing key
		// gives the table name between exclamation marks, and an empty or short entry gives three
		// asterisks.
		Assert.Equal("Hello", TextResource.GetLoadCsv("en", "menu", "hello"));
		Assert.Equal("こんにちは", TextResource.GetLoadCsv("fr", "menu", "hello"));
		Assert.Equal("!menu!", TextResource.GetLoadCsv("en", "menu", "missing"));
		Assert.Equal("***", TextResource.GetLoadCsv("en", "menu", "empty"));
		Assert.Equal("***", TextResource.GetLoadCsv("en", "menu", "short"));
	}

	[Fact]
	public void DataSetDefBuildsAndCopiesCollections()
	{
		// SetInitialize(3, 5) gives three fives; the generic form makes a separate new instance
		// for each slot.
		Assert.Equal(new[] { 5, 5, 5 }, DataSetDef.SetInitialize(3, 5));
		var lists = DataSetDef.SetInitialize<List<int>>(2);
		Assert.NotSame(lists[0], lists[1]);
		Assert.Equal(new[] { "x", "x" }, DataSetDef.SetInitializeArray(2, "x"));
		var nodes = DataSetDef.SetInitializeArray<OutNodes>(2);
		Assert.NotSame(nodes[0], nodes[1]);

		var array = new[] { 1, 2 };
		Assert.NotSame(array, DataSetDef.ArrayCopy(array));
		Assert.Equal(array, DataSetDef.ListCopy(array));
		var list = new List<int> { 1, 2 };
		Assert.NotSame(list, DataSetDef.ListCopy(list));
		Assert.Equal(list, DataSetDef.ListCopy(list));
		var outs = new List<OutNodes> { new OutNodes { name = "a", guid = "g" } };
		var copies = DataSetDef.ListClassCopy(outs);
		Assert.NotSame(outs[0], copies[0]);
		Assert.Equal("g", copies[0].guid);

		// SetList pads up to the given length with the given value, so [1] to length 3 gives [1,
		// 0, 0]; a list already that long comes back as the same object, and null yields a new
		// padded list.
		Assert.Equal(new[] { 1, 0, 0 }, DataSetDef.SetList(new List<int> { 1 }, 3, 0));
		Assert.Same(list, DataSetDef.SetList(list, 2, 0));
		Assert.Equal(new[] { 0, 0 }, DataSetDef.SetList(null, 2, 0));
		// Padding a list of class elements makes a distinct new object for each added slot.
		var padded = DataSetDef.SetList(new List<OutNodes>(), 2);
		Assert.NotSame(padded[0], padded[1]);
		// CheckStr replaces the ASCII equals sign, slash, semicolon and space with their
		// full-width forms.
		Assert.Equal("a＝b／c；d\u3000e", DataSetDef.CheckStr("a=b/c;d e"));
	}

	[Fact]
	public void PanelsDrawReparentAndIndexTheirButtons()
	{
		World.Fresh();
		var panel = new GameObject("Panel").AddComponent<Panel>();
		var child = new GameObject("Child");
		child.transform.SetParent(panel.transform);
		var grandChild = new GameObject("GrandChild");
		grandChild.transform.SetParent(child.transform);
		var drawn = new[] { child.AddComponent<Drawn>(), grandChild.AddComponent<Drawn>() };
		// One call reaches the draw handlers on both the child and the grandchild.
		panel.CallUpdateDrawEvent();
		Assert.Equal((1, 1), (drawn[0].calls, drawn[1].calls));

		var moved = (RectTransform)new GameObject("Moved").transform;
		moved.SetParent(child.transform);
		moved.anchoredPosition = new Vector2(3, 4);
		moved.localScale = Vector3.zero;
		// SetParentObject returns the old parent, moves the transform under the new one and resets
		// its anchored position to zero and its scale to one; a null transform gives null.
		Assert.Same(child.transform, panel.SetParentObject(moved, panel.transform));
		Assert.Same(panel.transform, moved.parent);
		Assert.Equal((0f, 0f, 1f), (moved.anchoredPosition.x, moved.anchoredPosition.y, moved.localScale.x));
		Assert.Null(panel.SetParentObject(null, panel.transform));

		var own = panel.gameObject.AddComponent<ButtonExpander>();
		var childButton = child.AddComponent<ButtonExpander>();
		// "this" names the panel's own ButtonExpander; other names are matched against child
		// object names.
		panel.SetButtonIndex("this", 3);
		panel.SetButtonIndex("Child", 4);
		Assert.Equal((3, 4), (own.buttonIndex, childButton.buttonIndex));

		// Under World.Fresh there is no FrontCanvas, so the link stays null; after World.Play a
		// new panel links to the FrontView on CoreSystem/FrontCanvas.
		Assert.Null(panel.Front);
		World.Play();
		panel = new GameObject("Panel").AddComponent<Panel>();
		Assert.Same(GameObject.Find("CoreSystem/FrontCanvas").GetComponent<FrontView>(), panel.Front);
	}
}
