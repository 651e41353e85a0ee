/*
 * Checks how changes in tracking status show or hide a target's renderers, colliders and trails,
 * and how part flags apply only while their target is tracked. It also checks the render queues
 * set at launch and how an AR tap event is passed on.
 */
using UnityEngine;
using Xunit;

// Tracking, part visibility, render queues and the AR kit's tap event.
public class TrackingTests : AppTest {
	[Fact]
	public void TrackingFoundShowsTheTargetsContentAndLostHidesIt() {
		Launch();
		// A disabled trail is placed under the target to show that finding the target enables
		// trail renderers as well, and that a later status change turns them off.
		GameObject trail = new GameObject("Trail");
		trail.transform.parent = Program.Find("PowerfulImageTarget").transform;
		TrailRenderer trailRenderer = trail.AddComponent<TrailRenderer>();
		trailRenderer.enabled = false;
		Do("track PowerfulImageTarget TRACKED");
		Assert.True(Get<TrackableBehaviourHandler>("PowerfulImageTarget").isTracking);
		Assert.True(Get<Renderer>("Powerful Panel").enabled);
		Assert.True(Get<BoxCollider>("SCR Logo").enabled);
		Assert.True(trailRenderer.enabled);
		Assert.False(Get<Renderer>("Simple Panel").enabled);
		Assert.Contains("Trackable Powerful found", Log);

		// EXTENDED_TRACKED counts as lost here: tracking ends and everything enabled by the find
		// is disabled again.
		Do("track PowerfulImageTarget EXTENDED_TRACKED");
		Assert.False(Get<TrackableBehaviourHandler>("PowerfulImageTarget").isTracking);
		Assert.False(Get<Renderer>("Powerful Panel").enabled);
		Assert.False(Get<BoxCollider>("SCR Logo").enabled);
		Assert.False(trailRenderer.enabled);
	}

	[Fact]
	public void DetectedCountsAsFoundAndLeavesPartsToTheirFlag() {
		Launch();
		// DETECTED is reported straight to the trackable. It sets isTracking, but a part whose
		// flag is not set stays hidden.
		Get<TrackableBehaviour>("SimpleImageTarget").ReportStatus(TrackableBehaviour.Status.DETECTED);
		Assert.True(Get<TrackableBehaviourHandler>("SimpleImageTarget").isTracking);
		Assert.False(Parts("Simple")[0].renderer.enabled);
		Do("track SimpleImageTarget NOT_FOUND");
		Assert.False(Get<TrackableBehaviourHandler>("SimpleImageTarget").isTracking);
	}

	[Fact]
	public void PartsFollowTheirFlagOnlyWhileTheirTargetIsTracked() {
		Launch();
		// Setting the flag before tracking has no effect: the part stays hidden until its target
		// is found. Clearing the flag hides it again on the next frame.
		VisibilityController part = Parts("Powerful")[2];
		part.shouldBeVisible = true;
		Engine.Frame();
		Assert.False(part.renderer.enabled);
		Do("track PowerfulImageTarget TRACKED");
		Assert.True(part.renderer.enabled);
		Assert.False(Parts("Powerful")[1].renderer.enabled);
		part.shouldBeVisible = false;
		Engine.Frame();
		Assert.False(part.renderer.enabled);
	}

	[Fact]
	public void RenderQueuesAreSetOnTheSharedMaterialsAndTheSorterRemovesItself() {
		Launch();
		// The Simple Panel material is at queue 3000 and the Case Logo at 3100. The sorter
		// component is gone once launch has finished.
		Assert.Equal(3000, Get<Renderer>("Simple Panel").material.renderQueue);
		Assert.Equal(3100, Get<Renderer>("Case Logo").material.renderQueue);
		Assert.Null(Get<RenderQueueSorter>("Render Queue Sorter"));
	}

	[Fact]
	public void AnARTapReachesTheControllerAndThePanelsUntilTheyAreDisabled() {
		Launch();
		// With the camera controller and both panels enabled, one AR tap logs the object line
		// three times, and only the Simple panel reports being tapped. Once all three are
		// disabled, a second tap adds no new line.
		MarxentEventManager.ReportTap(Program.Find("Simple Panel"));
		Assert.Equal(3, Count("An AR Object was tapped: Simple Panel"));
		Assert.Equal(1, Count("Simple Panel was tapped!"));
		Get<CollisionDetectionController>("Main Camera").enabled = false;
		Get<Panel>("Powerful Panel").enabled = false;
		Get<Panel>("Simple Panel").enabled = false;
		MarxentEventManager.ReportTap(Program.Find("Simple Panel"));
		Assert.Equal(3, Count("An AR Object was tapped: Simple Panel"));
	}
}
