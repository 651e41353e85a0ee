/*
 * Plays the animated models and the wheel loaders through tap, track and wait commands. At each
 * stage it checks clip names, playback, audio, part flags, material alpha and whether the camera's
 * collision rays are on.
 */
using UnityEngine;
using Xunit;

// The animated objects and the wheel loaders.
public class SequenceTests : AppTest {
	[Fact]
	public void TheAnimatedSequenceFadesPlaysItsEventsAndEndsWithTheNarration() {
		Launch();
		Do("track PowerfulImageTarget TRACKED", "tap Powerful_Animation");
		GameObject model = Program.Find("Powerful_Animation");
		CollisionDetectionController controller = Get<CollisionDetectionController>("Main Camera");
		Assert.False(controller.enableRays);
		Assert.True(model.animation.isPlaying);
		Assert.Equal("PowerfulAnimation", model.animation.clip.name);
		Assert.True(model.audio.isPlaying);
		// After 3.6 seconds the model has faded to alpha 0 and every Powerful part is flagged
		// visible. 2.5 seconds later the flags are cleared and the looping clip has taken over.
		Do("wait 3.6");
		Assert.Equal(0, model.renderer.material.color.a);
		Assert.All(Parts("Powerful"), part => Assert.True(part.shouldBeVisible));
		Do("wait 2.5");
		Assert.All(Parts("Powerful"), part => Assert.False(part.shouldBeVisible));
		Assert.Equal("PowerfulAnimationLooping", model.animation.clip.name);
		Assert.True(model.animation.isPlaying);
		// About 8.1 seconds after the tap (3.6 + 2.5 + 2), playback has stopped, the first clip is
		// back, rays are on again and the model is visible.
		Do("wait 2");
		Assert.False(model.animation.isPlaying);
		Assert.Equal("PowerfulAnimation", model.animation.clip.name);
		Assert.True(controller.enableRays);
		Assert.True(model.renderer.material.color.a > 0);
		GameObject simpleModel = Program.Find("Simple_Animation");
		// The second tap comes 8.2 seconds after the first and sets SimpleAnimation playing again.
		Do("track SimpleImageTarget TRACKED", "tap Simple_Animation", "wait 8.2", "tap Simple_Animation");
		Assert.True(simpleModel.animation.isPlaying);
		Assert.Equal("SimpleAnimation", simpleModel.animation.clip.name);
	}

	[Fact]
	public void ASecondTapStartsNothingAndPartsStayHiddenWithNoTargetTracked() {
		Launch();
		Do("track PowerfulImageTarget TRACKED", "tap Powerful_Animation");
		// Rays are forced back on so the second tap reaches the model. The log still shows only
		// one stop scheduled for 8 seconds. After the target is lost, no part is flagged at the
		// 4-second mark, unlike the tracked run, where all parts are flagged by 3.6 seconds.
		Get<CollisionDetectionController>("Main Camera").enableRays = true;
		Do("tap Powerful_Animation", "track PowerfulImageTarget NOT_FOUND", "wait 4");
		Assert.Equal(1, Count("Invoking Stop Sequence in: 8"));
		Assert.All(Parts("Powerful"), part => Assert.False(part.shouldBeVisible));
	}

	[Fact]
	public void AWheelLoaderFadesTheTaggedObjectsOutPlaysAndRestoresThemWhenItsAudioEnds() {
		Launch();
		// Both targets are tracked so the fade can be checked on both backdrops: 1.2 seconds after
		// the tap, each has alpha 0.
		Do("track SimpleImageTarget TRACKED", "track PowerfulImageTarget TRACKED", "tap WL_SimpleAnimation", "wait 1.2");
		GameObject loader = Program.Find("WL_SimpleAnimation");
		Assert.Equal("WheelLoaderSimpleAnimation", loader.animation.clip.name);
		Assert.True(loader.animation.isPlaying);
		Assert.True(loader.audio.isPlaying);
		Assert.False(Get<CollisionDetectionController>("Main Camera").enableRays);
		Assert.Equal(0, Get<Renderer>("Simple Backdrop").material.color.a);
		Assert.Equal(0, Get<Renderer>("Powerful Backdrop").material.color.a);
		// After four more seconds playback has stopped, rays are back on and the Simple backdrop
		// has faded back in; the other loader can then be tapped.
		Do("wait 4");
		Assert.False(loader.animation.isPlaying);
		Assert.True(Get<CollisionDetectionController>("Main Camera").enableRays);
		Assert.True(Get<Renderer>("Simple Backdrop").material.color.a > 0);
		Do("tap WL_PowerfulAnimation");
		Assert.Equal("WheelLoaderPowerfulAnimation", Program.Find("WL_PowerfulAnimation").animation.clip.name);
	}
}
