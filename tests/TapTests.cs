/*
 * Drives taps on panels, myths and logos, plus presses on dialog buttons. It checks panel rotation
 * and state, myth highlighting and narration, and which addresses the logos open. Most panel steps
 * wait 4 seconds, which is long enough for a panel turn to finish before the next tap.
 */
using UnityEngine;
using Xunit;

// Panels, myths and logos, tapped at their screen spots.
public class TapTests : AppTest {
	[Fact]
	public void ATapTurnsAPanelAndItsCloseButtonTurnsItBack() {
		Launch();
		Do("track PowerfulImageTarget TRACKED", "track SimpleImageTarget TRACKED", "tap Powerful Panel");
		Panel panel = Get<Panel>("Powerful Panel");
		Assert.True(panel.panelState);
		Assert.True(panel.isPanelRotating);
		Do("wait 4");
		Assert.False(panel.isPanelRotating);
		// The Powerful panel ends at -180 degrees on z and the Simple panel at 180, each within
		// two decimal places. Closing the Powerful panel turns it back to 0.
		Assert.Equal(-180, panel.transform.eulerAngles.z, 2);
		Do("tap Powerful Sub Panel Close Button", "wait 4");
		Assert.False(panel.panelState);
		Assert.Equal(0, panel.transform.eulerAngles.z, 2);
		Do("tap Simple Panel", "wait 4");
		Assert.Equal(180, Get<Panel>("Simple Panel").transform.eulerAngles.z, 2);
	}

	[Fact]
	public void APanelIsNotActivatedWhileItRotatesOrWhileAMythIsActive() {
		Launch();
		// The last tap lands while the panel is still turning back from the close button, so it
		// must not reopen the panel.
		Do("track PowerfulImageTarget TRACKED", "tap Powerful Panel", "wait 4", "tap Powerful Sub Panel Close Button", "tap Powerful Panel");
		Panel panel = Get<Panel>("Powerful Panel");
		Assert.False(panel.panelState);
		// A myth is made active and rays are forced on, so the refusal that follows comes from the
		// active myth and not from rays being off. Across the whole test, only the first tap logs
		// an activation.
		Do("wait 4", "tap PowerfulMythTwo");
		Get<CollisionDetectionController>("Main Camera").enableRays = true;
		Do("tap Powerful Panel");
		Assert.False(panel.panelState);
		Assert.Equal(1, Count("Activating panel"));
	}

	[Fact]
	public void AMythIsHighlightedAndNarratedWithTapsOffThenReset() {
		Launch();
		Do("track PowerfulImageTarget TRACKED", "tap PowerfulMythOne");
		Panel panel = Get<Panel>("Powerful Panel");
		CollisionDetectionController controller = Get<CollisionDetectionController>("Main Camera");
		Assert.Equal(1, panel.subPanelState);
		Assert.True(panel.audio.isPlaying);
		Assert.False(controller.enableRays);
		Assert.All(Parts("Powerful"), part => Assert.True(part.shouldBeVisible));
		// A tap one second into the myth does not restart it: subPanelState stays 1, and the
		// myth's green matches the panel's highlight colour.
		Do("wait 1", "tap PowerfulMythOne");
		Assert.Equal(1, panel.subPanelState);
		Assert.Equal(panel.highlight.g, Get<Renderer>("PowerfulMythOne").material.color.g, 3);
		// At 4.2 seconds the myth is over, rays are on, and the parts are unflagged and partly
		// faded. One second later the myth's green is back to 1.
		Do("wait 3.2");
		Assert.Equal(0, panel.subPanelState);
		Assert.True(controller.enableRays);
		Assert.All(Parts("Powerful"), part => Assert.False(part.shouldBeVisible));
		Assert.True(Parts("Powerful")[0].renderer.material.color.a < 1);
		Do("wait 1");
		Assert.Equal(1, Get<Renderer>("PowerfulMythOne").material.color.g, 3);
	}

	[Fact]
	public void EachMythHighlightsOnlyItsOwnParts() {
		Launch();
		Do("track PowerfulImageTarget TRACKED", "track SimpleImageTarget TRACKED", "tap PowerfulMythTwo");
		Assert.All(Parts("Powerful"), part => Assert.False(part.shouldBeVisible));
		// MythTwo flags no Powerful part. After 5.2 seconds, MythThree (state 3) flags the first
		// Powerful part but not the second, and no Simple part.
		Do("wait 5.2", "tap PowerfulMythThree");
		Assert.Equal(3, Get<Panel>("Powerful Panel").subPanelState);
		Assert.True(Parts("Powerful")[0].shouldBeVisible);
		Assert.False(Parts("Powerful")[1].shouldBeVisible);
		Assert.False(Parts("Simple")[0].shouldBeVisible);
	}

	[Fact]
	public void LogosAskToConfirmAndOpenTheirAddressOnYesOrOk() {
		Launch();
		// Yes and Ok each confirm a logo prompt, and each logs one web view opening.
		Do("track PowerfulImageTarget TRACKED", "track SimpleImageTarget TRACKED", "tap SCR Logo", "press Yes", "tap Case Logo", "press Ok");
		Assert.Contains("[Android] web view would open http://scr.northwind.example/wlchoose.html", Log);
		Assert.Contains("[Android] web view would open http://offers.northwind.example/scr2/", Log);
	}

	[Fact]
	public void NoCancelAMissedTapAndATapWithRaysOffOpenNothing() {
		Launch();
		Do("track PowerfulImageTarget TRACKED", "track SimpleImageTarget TRACKED", "tap SCR Logo", "press No", "tap Case Logo", "press Cancel");
		// The point (-500, -500) hits nothing. Three Touch! lines come from the two logo taps and
		// this missed tap; the tap with rays off adds none. Only the two logo taps raise an alert.
		Engine.Tap(new Vector2(-500, -500));
		Engine.Frame();
		Get<CollisionDetectionController>("Main Camera").enableRays = false;
		Do("tap SCR Logo");
		Assert.Equal(3, Count("Touch!"));
		Assert.Equal(2, Log.Split("[Android] alert").Length - 1);
		Assert.DoesNotContain("web view", Log);
	}
}
