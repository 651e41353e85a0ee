/*
 * Hides or shows the models on two image targets every frame. It reads isTracking from the two
 * TrackableBehaviourHandler instances, which are found by tag in Start. When a target is not
 * tracked, every listed renderer is turned off. When it is tracked, each renderer follows its
 * VisibilityController.shouldBeVisible flag.
 */
using UnityEngine;

public class ObjectVisibilityController : MonoBehaviour {

	public TrackableBehaviourHandler tbhSimple;
	public TrackableBehaviourHandler tbhPowerful;

	public GameObject[] powerfulObjectsToHide;
	public GameObject[] simpleObjectsToHide;

	void Start () {
		// These lookups by tag replace any handlers assigned in the inspector, so both tagged
		// objects must exist when Start runs.
		tbhSimple = GameObject.FindGameObjectWithTag("SimpleImageTarget").GetComponent<TrackableBehaviourHandler>();
		tbhPowerful = GameObject.FindGameObjectWithTag("PowerfulImageTarget").GetComponent<TrackableBehaviourHandler>();
	}
	
	void Update () {
		if(!tbhSimple.isTracking){
			foreach(GameObject g in simpleObjectsToHide){
				g.renderer.enabled = false;
			}
		}
		if (tbhSimple.isTracking) {
			foreach(GameObject g in simpleObjectsToHide){
				VisibilityController controller = g.GetComponent<VisibilityController>();
				// A renderer is only switched on when the flag is set, so a tracked target still
				// keeps its parts hidden until Panel marks them visible.
				if (controller.shouldBeVisible) {
					if (!g.renderer.enabled) {
						g.renderer.enabled = true;
					}
				} else {
					g.renderer.enabled = false;
				}
			}
		}
		if(!tbhPowerful.isTracking){
			foreach(GameObject g in powerfulObjectsToHide){
				g.renderer.enabled = false;
			}
		}
		if (tbhPowerful.isTracking) {
			foreach(GameObject g in powerfulObjectsToHide){
				VisibilityController controller = g.GetComponent<VisibilityController>();
				if (controller.shouldBeVisible) {
					if (!g.renderer.enabled) {
						g.renderer.enabled = true;
					}
				} else {
					g.renderer.enabled = false;
				}
			}
		}
	}
}
