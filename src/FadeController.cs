using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Expects a VisibilityController on the same object, and objects tagged for both image targets
/// present when Start runs.
/// </summary>
public class FadeController : MonoBehaviour {
	public float delay;
	public float time;
	
	private TrackableBehaviourHandler tbhSimple;
	private TrackableBehaviourHandler tbhPowerful;
	private VisibilityController vc;
	
	/// <summary>
	/// This function finds both the tracking scripts. Dirty pat, but it works for now.
	/// </summary>
	void Start() {
		vc = gameObject.GetComponent<VisibilityController>();
		// FindGameObjectWithTag returns null when no active object has the tag, and GetComponent
		// on that null throws.
		tbhSimple = GameObject.FindGameObjectWithTag("SimpleImageTarget").GetComponent<TrackableBehaviourHandler>();
		tbhPowerful = GameObject.FindGameObjectWithTag("PowerfulImageTarget").GetComponent<TrackableBehaviourHandler>();
	}
	
	/// <summary>
	/// This function contains the logic to make sure that the object in question is on a timer and set fadein/fadeout.
	/// </summary>
	/// <returns>
	/// A <see cref="IEnumerator"/> is used to give it electricity, jk it's used to run sync code.
	/// </returns>
	IEnumerator FadeInObjects() {
		
		// Wait on the delay so we don't accidentally show this thing and leave it on forever:
		yield return new WaitForSeconds(delay);
		
		// Broadcast the SendMessage events to Fade the object in and out:
		SendMessage("FadeIn"); 
		
			// Visibility is requested only if a target is tracked when the fade-in starts. It is
			// cleared unconditionally after time seconds.
			if(tbhSimple.isTracking || tbhPowerful.isTracking) {
				vc.shouldBeVisible = true;
			}
			yield return new WaitForSeconds(time);
		
		SendMessage("FadeOut");
		vc.shouldBeVisible = false;
	}
	
	/// <summary>
	/// This function broadcasts to all of the child highlighted objects to fade out.
	/// We should run this if a user taps on something while an animation is playing.
	/// </summary>
	void FadeOutHighlightedObjects() {
		SendMessage("FadeOut");
	}
	
	/// <summary>
	/// This function fades in an object with a delay.
	/// </summary>
	public IEnumerator FadeInObjectsWithDelay(float _delay, float _time) {
		
		// Same sequence as FadeInObjects, but the timings come from the arguments and the public
		// fields are left alone.
		Debug.Log("Fading object with delay");
		
		// Wait on the delay so we don't accidentally show this thing and leave it on forever:
		yield return new WaitForSeconds(_delay);
		
		// Broadcast the SendMessage events to Fade the object in and out:
		SendMessage("FadeIn");
		
			if(tbhSimple.isTracking || tbhPowerful.isTracking) {
				vc.shouldBeVisible = true;
			}
			yield return new WaitForSeconds(_time);
		
		SendMessage("FadeOut");
		vc.shouldBeVisible = false;
	}
}
