using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WidgetTests
{
	[Fact]
	public void CenterBarEmptiesOverTheTimeGivenThenStops()
	{
		World.Fresh();
		var bar = new GameObject("Bar").AddComponent<CenterBar>();
		bar.image = bar.gameObject.AddComponent<Image>();
		EngineHost.Frame();
		bar.Start(4f);
		EngineHost.Run(1f);
		Assert.Equal(0.75f, bar.image.rectTransform.localScale.x, 3);
		EngineHost.Run(3.5f);
		Assert.Equal(0f, bar.image.rectTransform.localScale.x, 2);
		bar.Set(0.5f);
		EngineHost.Run(0.5f);
		Assert.Equal(0.5f, bar.image.rectTransform.localScale.x);
	}
}
