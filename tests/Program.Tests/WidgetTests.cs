/*
 * Exercises the UI widgets on their own: side selectors, a number-formatting label, two endless
 * scrollers, a fading menu cover, the uTools tweens and a shrinking bar. Each test builds bare
 * GameObjects on a fresh world, fills private serialized fields through World.Set as the inspector
 * would, then calls widget methods or advances engine time and checks the resulting values.
 */
using System.Collections.Generic;
using CoreSystem;
using CoreSystem.Expander;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using uTools;
using Xunit;

public class WidgetTests
{
	static Text NewText(string name) => new GameObject(name).AddComponent<Text>();

	/// <summary>
	/// Three labels but two colours; the listener records the GameObject name and new index of each
	/// change.
	/// </summary>
	static SideSelectorButton NewSelector(List<(string, int)> changes)
	{
		var selector = new GameObject("Sel").AddComponent<SideSelectorButton>();
		var onChanged = new ButtonSelectorEvent();
		onChanged.AddListener((name, index) => changes.Add((name, index)));
		World.Set(selector, "_textSelect", new[] { "A", "B", "C" });
		World.Set(selector, "_colorSelect", new[] { new Color(1, 0, 0), new Color(0, 1, 0) });
		World.Set(selector, "_ButtonText", NewText("Label"));
		World.Set(selector, "_OnChanged", onChanged);
		return selector;
	}

	[Fact]
	public void SideSelectorWrapsAndTellsItsListeners()
	{
		World.Fresh();
		var changes = new List<(string, int)>();
		var selector = NewSelector(changes);
		var label = World.Get<Text>(selector, "_ButtonText");
		// Left from 0 wraps to the last index 2, and right from 2 wraps back to 0; each move tells
		// the listener once.
		selector.OnLeft();
		Assert.Equal((2, "C", 1f), (selector.select, label.text, label.color.b));
		selector.OnRight(new ButtonEventData());
		Assert.Equal((0, "A", 0f), (selector.select, label.text, label.color.g));
		Assert.Equal(new[] { ("Sel", 2), ("Sel", 0) }, changes);

		selector.enabled = false;
		// While disabled OnRight does nothing, but the NoEvent moves still step without notifying:
		// 0 to 1, then 0, then wrap to 2.
		selector.OnRight();
		selector.OnRightNoEvent(null);
		selector.OnLeftNoEvent(null);
		selector.OnLeftNoEvent(null);
		Assert.Equal(2, selector.GetSelect());
		Assert.Equal(2, changes.Count);

		selector.SetSelect(true);
		Assert.True(selector.GetSelectBool());
		selector.SetSelect(false);
		Assert.False(selector.GetSelectBool());
		World.Set(selector, "_HelpText", NewText("Help"));
		World.Set(selector, "_HelpMess", "help text");
		selector.OnHelpSelect(null);
		Assert.Equal("help text", GameObject.Find("Help").GetComponent<Text>().text);
		// With no labels left SetSelect(7) keeps 7 unwrapped and shows an empty label.
		selector.SetTextSelect(new string[0]);
		selector.SetSelect(7);
		Assert.Equal((7, ""), (selector.select, label.text));
	}

	[Fact]
	public void SideSelectorImageWrapsBySpritesThenLabels()
	{
		World.Fresh();
		var selector = new GameObject("Sel").AddComponent<SideSelectorButtonImage>();
		var sprites = new[] { new Sprite(), new Sprite(), new Sprite() };
		var image = selector.gameObject.AddComponent<Image>();
		World.Set(selector, "_spriteSelect", sprites);
		World.Set(selector, "_textSelect", new[] { "A", "B" });
		World.Set(selector, "_ButtonSprite", image);
		World.Set(selector, "_ButtonText", NewText("Label"));
		// Index 2 picks the third sprite, then the two labels wrap the selection to 0 and show
		// "A".
		selector.SetSelect(2);
		Assert.Same(sprites[2], image.sprite);
		Assert.Equal((0, "A"), (selector.select, GameObject.Find("Label").GetComponent<Text>().text));

		// With no image set, -1 still wraps by the two labels to 1 and the sprite stays as it was.
		World.Set(selector, "_ButtonSprite", null);
		selector.SetSelect(-1);
		Assert.Equal(1, selector.select);
		Assert.Same(sprites[2], image.sprite);
	}

	[Fact]
	public void TextChangeSelectorFormatsSeconds()
	{
		World.Fresh();
		var selector = new GameObject("Time").AddComponent<TextChangeSelector>();
		var text = selector.gameObject.AddComponent<TextMeshProUGUI>();
		World.Set(selector, "_ButtonText", text);
		// The format string keeps one decimal, so 3 shows as "3.0".
		World.Set(selector, "_Text", "{0:0.0}秒");
		selector.OnChanged(2.5f);
		Assert.Equal("2.5秒", text.text);
		selector.OnChanged(3f);
		Assert.Equal("3.0秒", text.text);
	}

	[Fact]
	public void InfiniScrollMovesBySpeedInItsDirection()
	{
		World.Fresh();
		var scroll = new GameObject("Scroll").AddComponent<InfiniScroll>();
		scroll.main = scroll.gameObject.AddComponent<Image>();
		scroll.main.sprite = new Sprite();
		scroll.arrow = InfiniScroll.InfiniScroll_ENUM.LEFT;
		EngineHost.Run(2f);
		// Moving left 20 units in 2 seconds gives a speed of 10 units per second.
		Assert.Equal(-20f, scroll.transform.position.x, 2);
	}

	[Fact]
	public void InfiniScrollUIPutsACopyBehindAndJumpsBackAfterOneSize()
	{
		World.Fresh();
		var scroll = new GameObject("Scroll").AddComponent<InfiniScrollUI>();
		var rect = (RectTransform)scroll.transform;
		rect.sizeDelta = new Vector2(0, 200);
		scroll.gameObject.AddComponent<Image>();
		EngineHost.Frame();
		// One frame lets the scroller put a copy named "buff" one height (200) below, on layer 5,
		// the UI layer.
		var copy = (RectTransform)scroll.transform.Find("buff");
		Assert.Equal(-200f, copy.anchoredPosition.y);
		Assert.Equal(5, copy.gameObject.layer);
		EngineHost.Run(10f);
		// At 10 units per second the rect is at 100 after 10 s; past 200 at 20.1 s it has jumped
		// back near 0.
		Assert.Equal(100f, rect.anchoredPosition.y, 0);
		EngineHost.Run(10.1f);
		Assert.InRange(rect.anchoredPosition.y, 0f, 2f);

		// Sideways scrollers place the copy one width (160) to the right when moving left and to
		// the left when moving right.
		foreach (var (arrow, x) in new[] { (InfiniScrollUI.InfiniScroll_ENUM.LEFT, 160f), (InfiniScrollUI.InfiniScroll_ENUM.RIGHT, -160f) })
		{
			var side = new GameObject("Side").AddComponent<InfiniScrollUI>();
			((RectTransform)side.transform).sizeDelta = new Vector2(160, 200);
			side.gameObject.AddComponent<Image>();
			side.arrow = arrow;
			EngineHost.Frame();
			Assert.Equal(new Vector2(x, 0f), ((RectTransform)side.transform.Find("buff")).anchoredPosition);
		}
	}

	[Fact]
	public void MenuViewStartsCoveredAndFadesItsCover()
	{
		World.Fresh();
		var root = new GameObject("Menu");
		// The view is added and bound while the root is inactive; once activated the cover is
		// fully opaque.
		root.SetActive(false);
		var front = new GameObject("Front");
		front.transform.SetParent(root.transform);
		var image = front.AddComponent<Image>();
		var menu = root.AddComponent<MenuView>();
		SetComponentAttribute.Bind(root);
		root.SetActive(true);
		Assert.Equal(1f, image.color.a);
		menu.StartCoroutine(menu.OpenMotion());
		// The cover is about half faded after 0.25 s and switched off by 0.55 s; closing turns it
		// back on fully opaque within 0.35 s.
		EngineHost.Run(0.25f);
		Assert.Equal(0.5f, image.color.a, 1);
		EngineHost.Run(0.3f);
		Assert.False(front.activeSelf);
		menu.StartCoroutine(menu.CloseMotion());
		EngineHost.Run(0.35f);
		Assert.True(front.activeSelf);
		Assert.Equal(1f, image.color.a);
	}

	[Fact]
	public void PositionTweenMovesOverItsDurationOrSnapsAtZero()
	{
		World.Fresh();
		var go = new GameObject("Tween");
		var tween = uTweenPositionAnc.Begin(go, Vector3.zero, new Vector3(100, 0, 0), 1f);
		// 0 to 100 over 1 second gives 25 at 0.25 s; after 1.05 s it holds the end value and
		// disables itself.
		EngineHost.Run(0.25f);
		Assert.Equal(25f, tween.value.x, 0);
		EngineHost.Run(0.8f);
		Assert.Equal(100f, tween.value.x);
		Assert.False(tween.enabled);

		// A zero duration jumps straight to the end value and disables the tween.
		var snap = uTweenPositionAnc.Begin(new GameObject("Snap"), Vector3.zero, new Vector3(0, 50, 0), 0f);
		Assert.Equal(50f, snap.value.y);
		Assert.False(snap.enabled);
		snap.value = new Vector3(7, 0, 0);
		// From becomes (7,0,0) and the value goes to the end (0,50,0); then the end is set to that
		// same value and the value returns to from, (7,0,0).
		snap.SetStartToCurrentValue();
		snap.SetCurrentValueToEnd();
		Assert.Equal(50f, snap.value.y);
		snap.SetEndToCurrentValue();
		snap.SetCurrentValueToStart();
		Assert.Equal(7f, snap.value.x);
		Assert.Equal(50f, snap.to.y);
	}

	[Fact]
	public void RotationScaleAndValueTweensInterpolate()
	{
		World.Fresh();
		var go = new GameObject("Tween");
		var rotation = uTweenRotation.Begin(go, Vector3.zero, new Vector3(0, 0, 270), 1f);
		// Halfway of 0 to 270 gives 135, so the angles themselves are interpolated; the shortest
		// rotation would give -45 instead.
		rotation.Sample(0.5f, false);
		Assert.True(Quaternion.Euler(new Vector3(0, 0, 135)) == go.transform.localRotation);
		var other = (RectTransform)new GameObject("Other").transform;
		// Setting target redirects later samples to another transform.
		rotation.target = other;
		rotation.Sample(1f, true);
		Assert.True(Quaternion.Euler(new Vector3(0, 0, 270)) == other.localRotation);

		var scale = go.AddComponent<uTweenScale>();
		// A scale tween with its default ends gives 0.5 on each axis at the midpoint.
		scale.Sample(0.5f, false);
		Assert.Equal((0.5f, 0.5f, 0.5f), (go.transform.localScale.x, go.transform.localScale.y, go.transform.localScale.z));

		var value = go.AddComponent<uTweenValue>();
		value.from = 2f;
		value.to = 4f;
		value.Sample(0.5f, false);
		Assert.Equal(3f, value.value);
	}

	[Fact]
	public void CenterBarEmptiesOverTheTimeGivenThenStops()
	{
		World.Fresh();
		var bar = new GameObject("Bar").AddComponent<CenterBar>();
		bar.image = bar.gameObject.AddComponent<Image>();
		// A frame first lets the component's own startup run before the timed start.
		EngineHost.Frame();
		// Over 4 seconds the bar loses a quarter per second: 0.75 after 1 s, 0 after 4.5 s.
		bar.Start(4f);
		EngineHost.Run(1f);
		Assert.Equal(0.75f, bar.image.rectTransform.localScale.x, 3);
		EngineHost.Run(3.5f);
		Assert.Equal(0f, bar.image.rectTransform.localScale.x, 2);
		// Set places the bar at 0.5, and with the timed run over it stays there.
		bar.Set(0.5f);
		EngineHost.Run(0.5f);
		Assert.Equal(0.5f, bar.image.rectTransform.localScale.x);
	}
}
