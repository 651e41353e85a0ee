using UnityEngine;
using System.Collections;

// This script has to be set on AR Object parent gameObject, which lets us fire animation events and loop them:
public class InteractiveObject : MonoBehaviour {
	public AnimationClip clip;
	public GameObject[] objects;
	public GameObject[] highlightedObjects;
	public GameObject defTank;
	
	private CollisionDetectionController controller;
	private TrackableBehaviourHandler tbh;
	
	/// <summary>
	/// This function finds the gameObjects with the respective tag names and populates arrays with their values.
	/// I use these tag arrays to convert all the tagged objects into the specified array.
	/// </summary>
	void Start() {
		// The controller must sit on the camera tagged MainCamera. Otherwise controller is null
		// and EnableRaycast throws.
		controller = Camera.main.GetComponent<CollisionDetectionController>();
		// Overwrites any inspector values. Only objects active at Start are collected, so objects
		// that appear later are never faded.
		objects = GameObject.FindGameObjectsWithTag("MakeTransparent");
		highlightedObjects = GameObject.FindGameObjectsWithTag("HighlightedObject");
	}
	
	public void AnimateObject(GameObject g) {
		
		// Powerful and Simple fade their own children by message, while the wheel loader fades
		// every object tagged MakeTransparent in the scene.
		if(g.tag == "PowerfulObject" || g.tag == "SimpleObject") {
			BroadcastMessage("FadeOut");
		}		
		
		if(g.tag == "WheelLoader") {
			FadeTaggedObjects("Out");
		}
		
		if(!g.animation.isPlaying) {
			PlayAnimation(g);
			// The audio clip length, not the animation, decides when the sequence ends and rays
			// come back.
			StartCoroutine(PlayAudio(g));
		}
	}
	
	/// <summary>
	/// This script plays a non-looping first part of the animation, then triggers another looping animation.
	/// Consider the FBX to animate the intro animation plus the consecutive rotation.
	/// </summary>
	void PlayAnimation(GameObject g) {	
		
		// Debug info to watch which animation is playing:
		Debug.Log("Playing non-looping first animated sequence: " + g.animation.clip.name);
		
		// Debug file for setting/troubleshooting clip based on raycast detection:
		if(clip == null) {
			Debug.Log("Clip is null, setting clip based on raycast");
			if(g.tag == "PowerfulObject") {
				Debug.Log("Set clip to Powerful Animation");
				clip = g.animation.GetClip("PowerfulAnimation");
				g.animation.clip = clip;
			} else if(g.tag == "SimpleObject") {
				Debug.Log("Set clip to Simple Animation");
				clip = g.animation.GetClip("SimpleAnimation");
				g.animation.clip = clip;
			} else if(g.tag == "WheelLoader") {
				if(g.name == "WL_PowerfulAnimation") {
					Debug.Log("Set clip to WL Powerful Animation");
					clip = g.animation.GetClip("WheelLoaderPowerfulAnimation");
					g.animation.clip = clip;
				} else {
					Debug.Log("Set clip to WL Simple Animation");
					clip = g.animation.GetClip("WheelLoaderSimpleAnimation");
					g.animation.clip = clip;
				}
			}
		}
		
		// Always set the clip that belongs to the tapped object:
		if(g.tag == "PowerfulObject") {
			clip = g.animation.GetClip("PowerfulAnimation");
			g.animation.clip = clip;
		} else if(g.tag == "SimpleObject") {
			clip = g.animation.GetClip("SimpleAnimation");
			g.animation.clip = clip;
		} else if(g.tag == "WheelLoader") {
			if(g.name == "WL_PowerfulAnimation") {
				clip = g.animation.GetClip("WheelLoaderPowerfulAnimation");
				g.animation.clip = clip;
			} else {
				clip = g.animation.GetClip("WheelLoaderSimpleAnimation");
				g.animation.clip = clip;
			}
		}
		
		g.animation.Play();
	}
	
	/// <summary>
	/// This script stops an animation and plays a new looping animation (for example)
	/// </summary>
	void PlayAnimationLoop() {
		
		// Debug info to determine what animation is playing:		
		Debug.Log("Stopping animation");
		
		// Acts on this GameObject's own Animation, not on a tapped object passed in.
		gameObject.animation.Stop();

		Debug.Log("Playing looping animated sequence");
		
		clip = animation.GetClip("PowerfulAnimationLooping");
		gameObject.animation.clip = clip;
		
		gameObject.animation.Play();
	}
	
	/// <summary>
	/// This script plays an audio file and invokes stopSequence (which stops the animation and broadcasts to fade back in tagged objects after the file length).
	/// </summary>
	IEnumerator PlayAudio(GameObject g) {
		// Only this branch schedules the end of the sequence. With no clip, or audio already
		// playing, neither StopSequence nor StopAnimation runs from here.
		if(g.audio.clip != null && !g.audio.isPlaying) {
			Debug.Log("Playing audio file: " + audio.clip);
			g.audio.Play();
			
			if(g.tag == "PowerfulObject" || g.tag == "SimpleObject") {
				Debug.Log("Invoking Stop Sequence in: " + g.audio.clip.length);
				// Run StopSequence method at clip length:
				Invoke("StopSequence", g.audio.clip.length);
			} else if(g.tag == "WheelLoader") {	
				
				// Stay in IEnumerator for specified clip length, then run
				yield return new WaitForSeconds(g.audio.clip.length);
				// If this component is disabled or destroyed during the wait, the coroutine stops
				// and this never runs.
				StopAnimation(g);
			}
		}
	}
	
	/// <summary>
	/// A MonoBehaviour message method that is triggered when the first half of the Powerful/Simple Animation finishes in the editor.
	/// This lets us trigger the fade in of objects, which now matches audio file/animation completion.
	/// </summary>
	void FadeInObjectsEvent() {
		BroadcastMessage("FadeInObjects");
	}
	
	/// <summary>
	/// This function stops the first animation, brings back object in, sets looping animation to intial state, reenables undesirable raycast detection.
	/// </summary>
	void StopSequence() {
		Debug.Log("Stopping Sequence");
		BroadcastMessage("FadeIn");
		BroadcastMessage("FadeOutHighlightedObjects");
		gameObject.animation.Stop();
		
		// Reset clip to the first animation on load, so that if we run the animation should play first and then second sequence loops.
		clip = animation.GetClip(tag == "SimpleObject" ? "SimpleAnimation" : "PowerfulAnimation");
		gameObject.animation.clip = clip;
		
		TrailRenderer[] trails = gameObject.GetComponentsInChildren<TrailRenderer>();
		foreach(TrailRenderer rend in trails) {
			if(!rend.enabled) {
				Debug.Log("Enabling trail renderer: " + rend.name);
				rend.renderer.enabled = true;
			}
		}
		
		// Rays come back last, so a new tap cannot arrive while the reset above is still running.
		controller.EnableRaycast();
	}
	
	void StopAnimation(GameObject g) {
		
		// Debug info to determine what animation is playing:		
		Debug.Log("Stopping Animation");
		
		if(g.animation.isPlaying) {
			g.animation.Stop();
		}
		
		// Any other name still stops playback and re-enables rays, but nothing fades back in.
		if(g.name == "WL_PowerfulAnimation") {
			Debug.Log("Setting clip to WL_PowerfulAnimation");
			clip = g.animation.GetClip("WheelLoaderPowerfulAnimation");
			g.animation.clip = clip;
			FadeTaggedObjects("In");
		} else if(g.name == "WL_SimpleAnimation") {
			Debug.Log("Setting clip to WL_SimpleAnimation");
			clip = g.animation.GetClip("WheelLoaderSimpleAnimation");
			g.animation.clip = clip;
			FadeTaggedObjects("In");
		}
		
		controller.EnableRaycast();
	}
	
	void FadeTaggedObjects(string direction) {
		Debug.Log("Fading tagged objects");
		
		foreach(GameObject go in objects) {
			// Every MakeTransparent object needs FadeObjectInOut, or the StartCoroutine call below
			// throws.
			FadeObjectInOut fader = go.GetComponent<FadeObjectInOut>();
			
			if(direction == "Out") {
				Debug.Log("Fading out object: " + go.name);
				// The fade runs on the fader's object, so it stops if that object is deactivated.
				fader.StartCoroutine("FadeOut");
			} else if (direction == "In") {
				Debug.Log("Fading in object: " + go.name);
				fader.StartCoroutine("FadeIn");
			} else {
				Debug.Log("No handler for this directional string: " + direction + " - Please check the string");
			}
		}
	}
	
	IEnumerator FadeHighlightedObjects(string direction, float _delay, float _time) {
		
		Debug.Log("Fading highlighted objects");
		
		foreach(GameObject go in highlightedObjects) {
			FadeObjectInOut fader = go.GetComponent<FadeObjectInOut>();	
						
			// The delay runs per object, in turn. For "In" with 3 objects, _delay 0.5 and _time 2,
			// the fade-ins start at 0.5, 3.0 and 5.5 s, and the last fade-out starts at 7.5 s.
			if(direction == "Out") {
				yield return new WaitForSeconds(_delay);
				Debug.Log("Fading out object: " + go.name);
				fader.StartCoroutine("FadeOut");	
			} else if (direction == "In") {
				yield return new WaitForSeconds(_delay);
				
				Debug.Log("Fading in object: " + go.name);
				fader.StartCoroutine("FadeIn");
				
				// Wait a bit before triggering a fade out (this is more useful for the single highlighted object, not a great global).
				yield return new WaitForSeconds(_time);
				fader.StartCoroutine("FadeOut");
			} else {
				Debug.Log("No handler for this directional string: " + direction + " - Please check the string");
			}
		}
	}
	
	IEnumerator FadeSingleObject(string panel, string direction, float _delay, float _time) {
		
		Debug.Log("Fading single object");
		
		// Only "Powerful" is handled, and defTank must be assigned. Any other panel string does
		// nothing.
		if(panel == "Powerful") {
			FadeObjectInOut fader = defTank.GetComponent<FadeObjectInOut>();			
			
			if(direction == "Out") {
				// Start by fading out
				Debug.Log("Fading out object: " + defTank.name);
				// With _delay 1 and _time 3, the object fades out at 1 s and back in at 4 s.
				yield return new WaitForSeconds(_delay);
				fader.StartCoroutine("FadeOut");
				
				// Hold off for a specified amount of time before fading back in
				yield return new WaitForSeconds(_time);
				fader.StartCoroutine("FadeIn");
				
			} else if(direction == "In") {
				
				Debug.Log("Fading in object: " + defTank.name);
				yield return new WaitForSeconds(_delay);
				fader.StartCoroutine("FadeIn");
			}
		}
	}
}
