/*
 * Checks the scene load, the analytics calls and the screen-height switch, each test starting from
 * the reset engine that the AppTest constructor prepares. Tests move time forward with
 * Engine.Frame and Engine.Run, then judge the results from the captured console log by counting
 * exact lines or searching for substrings.
 */
using UnityEngine;
using Xunit;

// The scene load, analytics and the resolution switch.
public class LoadingTests : AppTest {
	[Fact]
	public void LoadSceneLoadsARSceneOnceBehindTheProgressDialog() {
		// The coroutine is started by hand instead of through Launch, so the log can be checked
		// before any frame has run.
		LoadLevel loader = Program.Start(1920, 1200);
		loader.StartCoroutine("LoadScene");
		Assert.Equal(1, Count("Loading... (Async)"));
		Assert.Equal(1, Count("[Android] progress dialog shown: Loading"));
		Assert.Equal(1, Count("Loading... 0"));
		// One frame finishes the load. The loader object is then destroyed, which makes a Unity
		// object compare as false, and exactly one analytics tracker is left in the scene.
		Engine.Frame();
		Assert.Equal("ARScene", Application.loadedLevelName);
		Assert.False(loader);
		Assert.Single(Object.FindSceneObjectsOfType(typeof(GoogleAnalyticsTracking)));
		// The dialog is still shown after 0.9 seconds and has been hidden by 1.1 seconds, so it is
		// hidden somewhere between those two times.
		Engine.Run(0.9f);
		Assert.DoesNotContain("progress dialog hidden", Log);
		Engine.Run(0.2f);
		Assert.Contains("[Android] progress dialog hidden", Log);
	}

	[Fact]
	public void OnAndroidViewsAreSentAtStartAndAfterALoadAndTapsSendEvents() {
		Launch();
		Do("track PowerfulImageTarget TRACKED", "tap Powerful Panel", "tap WL_PowerfulAnimation");
		Assert.Equal(1, Count("[Analytics] init"));
		Assert.Equal(1, Count("[Analytics] view Loader"));
		Assert.Equal(1, Count("[Analytics] view ARScene"));
		Assert.Contains("[Analytics] event Touches / Powerful Panel / Touched and activated the Powerful Panel", Log);
		Assert.Contains("[Analytics] event Touches / Wheel Loader - Powerful / Triggered Powerful Wheel Loader Animated Sequence", Log);
	}

	[Fact]
	public void OnAnotherPlatformNothingIsSent() {
		// On a platform other than Android the test builds the scene itself instead of calling
		// Launch. It registers ARScene and adds the tracker before loading. The tap still
		// activates the panel, but no analytics line is written.
		Application.platform = RuntimePlatform.IPhonePlayer;
		Engine.RegisterScene("ARScene", Program.BuildARScene);
		new GameObject("Analytics").AddComponent<GoogleAnalyticsTracking>();
		Application.LoadLevelAsync("ARScene");
		Engine.Run(1);
		Do("track PowerfulImageTarget TRACKED", "tap Powerful Panel");
		Assert.Contains("Activating panel", Log);
		Assert.DoesNotContain("[Analytics]", Log);
	}

	[Fact]
	public void TheScreenHeightPicksTheArtAndRaisesTheRootFrom1024() {
		// Each tuple pairs a screen height with the art suffix and root height it should produce.
		// For example, 960 picks HD art but keeps 720, while 1024 is the lowest height listed that
		// gives 768.
		foreach (var (height, size, manualHeight) in new[] { (800, "SD", 720), (960, "HD", 720), (1024, "HD", 768), (2048, "SHD", 768) }) {
			Launch(1280, height);
			ResolutionSwitchController resolution = Get<ResolutionSwitchController>("UI Root");
			Assert.Equal("Atlas" + size, resolution.ReferenceAtlas.replacement.name);
			Assert.Equal("Font" + size, resolution.ReferenceFont.replacement.name);
			Assert.Equal(manualHeight, Get<UIRoot>("UI Root").manualHeight);
			Assert.Equal("Height: " + height, Get<UILabel>("Height Label").text);
			Assert.Equal("Width: 1280", Get<UILabel>("Width Label").text);
			Assert.Equal("InstructionsBG", Get<UITexture>("Instructions").material.GetTexture("_MainTex").name);
			Assert.Equal("HandAndPhone", Get<UITexture>("Hand And Phone").material.GetTexture("_MainTex").name);
		}
		// Disabling the switch controller is expected to clear the Instructions texture that the
		// loop found set.
		Get<ResolutionSwitchController>("UI Root").enabled = false;
		Assert.Null(Get<UITexture>("Instructions").material.GetTexture("_MainTex"));
	}

	[Fact]
	public void MissingArtThrowsAndTheEditorChangesNothing() {
		// In the editor, a scene built and framed at height 1200 gets no replacement atlas and
		// keeps manualHeight at 720, and no exception is logged.
		Application.isEditor = true;
		Screen.height = 1200;
		Program.BuildARScene();
		Engine.Frame();
		Assert.Null(Get<ResolutionSwitchController>("UI Root").ReferenceAtlas.replacement);
		Assert.Equal(720, Get<UIRoot>("UI Root").manualHeight);
		Get<ResolutionSwitchController>("UI Root").enabled = false;
		Assert.DoesNotContain("Exception", Log);

		// A second reset gives a fresh scene at height 800. There, a misnamed SD atlas makes the
		// frame log a NullReferenceException, and the test still runs on to its assertion.
		Engine.Reset();
		Screen.height = 800;
		Program.BuildARScene();
		Get<ResolutionSwitchController>("UI Root").SDAtlasName = "Missing";
		Engine.Frame();
		Assert.Contains("NullReferenceException: Object reference not set to an instance of an object.", Log);
	}
}
