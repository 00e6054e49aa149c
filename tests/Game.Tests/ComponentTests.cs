/*
 * Tests that build one small object per case, add a helper component, activate the object and step
 * the hosted frame loop, then check what the component changed. Each test except the sort ends by
 * asserting that the host recorded no exceptions from component code.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Scene helper components on objects in a scene stepped through frames.</summary>
public class ComponentTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so the scene setup runs fresh before every case.
	/// </summary>
	public ComponentTests() { Scenes.Setup(); }

	[Fact]
	public void RepeatButtonRefiresFirstOnPressEveryIntervalWhileHeldAndUnlocked()
	{
		// All components and fields are set before SetActive(true), so the code that runs on
		// activation already sees them.
		var button = Scenes.Obj("Button", null, false);
		var trigger = button.AddComponent<UIEventTrigger>();
		int fired = 0, other = 0;
		trigger.onPress.Add(new EventDelegate(() => fired++));
		// A second onPress delegate shows that the repeat refires only the first one: other stays
		// at 1 from the real press.
		trigger.onPress.Add(new EventDelegate(() => other++));
		var repeat = button.AddComponent<RepeatButton>();
		repeat.lock_button = Scenes.Obj("Lock", null, false);
		button.SetActive(true);
		UnityHost.Step();

		button.SendMessage("OnPress", true);
		Assert.Equal(1, fired);
		// No refire within the first 0.2 s of holding; by 1.2 s four more have fired, taking fired
		// from 1 to 5.
		UnityHost.StepSeconds(0.2f);
		Assert.Equal(1, fired);
		UnityHost.StepSeconds(1f);
		Assert.Equal(5, fired);
		Assert.Equal(1, other);
		// While the lock object is active the hold fires nothing; 0.2 s after it is hidden again,
		// one more fires.
		repeat.lock_button.SetActive(true);
		UnityHost.StepSeconds(1f);
		Assert.Equal(5, fired);
		repeat.lock_button.SetActive(false);
		UnityHost.StepSeconds(0.2f);
		Assert.Equal(6, fired);
		// Releasing stops the repeat, so a further second adds nothing.
		button.SendMessage("OnPress", false);
		UnityHost.StepSeconds(1f);
		Assert.Equal(6, fired);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void AnimatedFillAmountCopiesFillOnEnableAndEachLateUpdate()
	{
		var obj = Scenes.Obj("Gauge", null, false);
		var sprite = obj.AddComponent<UISprite>();
		var fill = obj.AddComponent<AnimatedFillAmount>();
		// The value set before activation is copied at once (0.25), and a later change shows after
		// one frame (0.75).
		fill.fillamount = 0.25f;
		obj.SetActive(true);
		Assert.Equal(0.25f, sprite.fillAmount);
		fill.fillamount = 0.75f;
		UnityHost.Step();
		Assert.Equal(0.75f, sprite.fillAmount);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void SortingLayerAppliesNameAndOrderToEveryRendererAtAwake()
	{
		var obj = Scenes.Obj("Effect", null, false);
		var renderers = new Renderer[] { obj.AddComponent<SpriteRenderer>(), obj.AddComponent<MeshRenderer>() };
		var sorting = obj.AddComponent<SortingLayer>();
		UnityHost.SetField(sorting, "layerName", "Front");
		UnityHost.SetField(sorting, "orderInLayer", 7);
		obj.SetActive(true);
		Assert.All(renderers, r => Assert.Equal("Front", r.sortingLayerName));
		Assert.All(renderers, r => Assert.Equal(7, r.sortingOrder));
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void SceneDataInfoSortOrdersByNameKeepingEqualNamesInOrder()
	{
		var data = ScriptableObject.CreateInstance<SceneData>();
		// Home false is inserted before Home true and stays before it after sorting, so equal
		// names keep their order.
		data.SceneInfos.Add(new SceneData.SceneInfo("Stage02", true));
		data.SceneInfos.Add(new SceneData.SceneInfo("Home", false));
		data.SceneInfos.Add(new SceneData.SceneInfo("Stage01", true));
		data.SceneInfos.Add(new SceneData.SceneInfo("Home", true));
		data.InfoSort();
		Assert.Equal(new[] { "Home", "Home", "Stage01", "Stage02" }, data.SceneInfos.Select(i => i.name));
		Assert.Equal(new[] { false, true }, data.SceneInfos.Take(2).Select(i => i.iseneble));
	}
}
