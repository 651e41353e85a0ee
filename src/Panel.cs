/*
 * Drives one rotating AR panel and its three myth sub-panels. ActivatePanel and DeactivatePanel
 * spin the panel half a turn unless a turn is already running. ActivateSubPanel toggles a myth: it
 * highlights the tile, logs an analytics event and starts PlayAudio. While the clip plays,
 * PlayAudio turns off raycasting on the main camera's CollisionDetectionController and fades in
 * parts tagged HighlightedObject. It then fades them all out and returns subPanelState to idle.
 * subPanelState is shared by all these calls, and 0 means no myth is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Panel : MonoBehaviour {

	/// <summary>
	/// Set on every Activate or Deactivate call, even when no rotation starts because one is
	/// already in progress.
	/// </summary>
	public bool panelState;
	public bool isPanelAvailable = true;
	/// <summary>
	/// True for the full 4 s turn; while it is set, further panel calls change panelState but start
	/// no new rotation.
	/// </summary>
	public bool isPanelRotating;

	/// <summary>
	/// Each value equals its index, with 0 for idle and 1 to 3 for the myth slots. Both panels use
	/// the same slot numbers, so Myth One of either panel is state 1.
	/// </summary>
	public int[] subPanelStates = new int[4]{0, 1, 2, 3};
	public int subPanelState;
	
	public AudioClip[] powerfulAudio;
	public AudioClip[] simpleAudio;

	/// <summary>
	/// Filled in Start from the HighlightedObject tag, replacing anything set in the inspector; the
	/// highlight and fade methods loop over it.
	/// </summary>
	public GameObject[] objects;

	public GameObject powerfulMythOne, powerfulMythTwo, powerfulMythThree, simpleMythOne, simpleMythTwo, simpleMythThree;
	public GameObject powerfulObject, simpleObject;
	public GameObject powerfulMasterNull, simpleMasterNull;

	private CollisionDetectionController controller;
	private TrackableBehaviourHandler tbh;

	/// <summary>
	/// Dividing by 255 gives about (1, 0.65, 0, 1), an orange that ColorTo tweens a tile toward
	/// over 1 s.
	/// </summary>
	public Color highlight = new Color(255f/255f, 166f/255f, 0f/255f, 255f/255f);
	public Color idle = new Color(255f/255f, 255f/255f, 255f/255f, 255f/255f);
	
	public string currentPanel;

	void Start () {
		subPanelState = subPanelStates[0];
		controller = Camera.main.GetComponent<CollisionDetectionController>();
		// FindGameObjectsWithTag returns only objects active at this moment, so parts activated
		// later are never highlighted or faded.
		objects = GameObject.FindGameObjectsWithTag("HighlightedObject");
		foreach(GameObject g in objects){
			Debug.Log ("Objects in array: " + g.name);
		}
	}

	void OnEnable () {
		// The OnEnable subscription pairs with the OnDisable removal, so a disabled panel stops
		// receiving tap events.
		MarxentEventManager.OnARTapEvent += OnARTapEvent;
	}

	void OnDisable () {
		MarxentEventManager.OnARTapEvent -= OnARTapEvent;
	}

	void OnARTapEvent (GameObject g) {
		Debug.Log ("An AR Object was tapped: " + g.name);
		// Taps are matched by object name, and a match is only logged.
		if(g.name == this.gameObject.name){
			Debug.Log(g.name + " was tapped!");
		}
	}

	public void ActivatePanel () {
		Debug.Log ("Activating panel");
		panelState = true;
		if(!isPanelRotating){
			// Any panel not named exactly "Powerful Panel" takes the simple branch. Deactivate
			// uses the opposite direction to Activate, so a full open-close cycle returns the
			// panel to where it started.
			if(this.gameObject.name == "Powerful Panel") {
				GoogleAnalyticsTrackEvent("Touches", "Powerful Panel", "Touched and activated the Powerful Panel");
				StartCoroutine("RotatePanel", "Clockwise");
			} else {
				GoogleAnalyticsTrackEvent("Touches", "Simple Panel", "Touched and activated the Simple Panel");
				StartCoroutine("RotatePanel", "CounterClockwise");
			}
		}
	}

	public void DeactivatePanel () {
		Debug.Log ("Deactivating panel");
		panelState = false;
		if(!isPanelRotating){
			if(this.gameObject.name == "Powerful Panel") {
				StartCoroutine("RotatePanel", "CounterClockwise");
			} else {
				StartCoroutine("RotatePanel", "Clockwise");
			}
		}
	}

	public void ActivateSubPanel (string targetSubPanel){
		Debug.Log ("Activating Sub Panel: " + targetSubPanel);
		float duration = 1.0f;
		// A name that matches no case does nothing, and subPanelState is left as it was.
		switch(targetSubPanel) {
		case "PowerfulMythOne":
			// Toggle trace: with state 0, tapping PowerfulMythTwo sets state 2, lights its tile
			// and plays audio. Tapping it again finds state 2 and deactivates, so the state
			// returns to 0.
			if(subPanelState != subPanelStates[1]){
				GoogleAnalyticsTrackEvent("Touches", targetSubPanel, "Touched and activated " + targetSubPanel);
				subPanelState = subPanelStates[1];
				iTween.ColorTo(powerfulMythOne, highlight, duration);
				StartCoroutine ("PlayAudio", targetSubPanel);
			} else if(subPanelState == subPanelStates[1]) {
				DeactivateSubPanel(targetSubPanel);
			}
			break;
		case "PowerfulMythTwo":
			if(subPanelState != subPanelStates[2]){
				GoogleAnalyticsTrackEvent("Touches", targetSubPanel, "Touched and activated " + targetSubPanel);
				subPanelState = subPanelStates[2];
				iTween.ColorTo(powerfulMythTwo, highlight, duration);
				StartCoroutine ("PlayAudio", targetSubPanel);
			} else if(subPanelState == subPanelStates[2]) {
				DeactivateSubPanel(targetSubPanel);
			}
			break;
		case "PowerfulMythThree":
			if(subPanelState != subPanelStates[3]){
				GoogleAnalyticsTrackEvent("Touches", targetSubPanel, "Touched and activated " + targetSubPanel);
				subPanelState = subPanelStates[3];
				iTween.ColorTo(powerfulMythThree, highlight, duration);
				StartCoroutine ("PlayAudio", targetSubPanel);
			} else if(subPanelState == subPanelStates[3]) {
				DeactivateSubPanel(targetSubPanel);
			}
			break;
		case "SimpleMythOne":
			if(subPanelState != subPanelStates[1]){
				GoogleAnalyticsTrackEvent("Touches", targetSubPanel, "Touched and activated " + targetSubPanel);
				subPanelState = subPanelStates[1];
				iTween.ColorTo(simpleMythOne, highlight, duration);
				StartCoroutine ("PlayAudio", targetSubPanel);
			} else if(subPanelState == subPanelStates[1]) {
				DeactivateSubPanel(targetSubPanel);
			}
			break;
		case "SimpleMythTwo":
			if(subPanelState != subPanelStates[2]){
				GoogleAnalyticsTrackEvent("Touches", targetSubPanel, "Touched and activated " + targetSubPanel);
				subPanelState = subPanelStates[2];
				iTween.ColorTo(simpleMythTwo, highlight, duration);
				StartCoroutine ("PlayAudio", targetSubPanel);
			} else if(subPanelState == subPanelStates[2]) {
				DeactivateSubPanel(targetSubPanel);
			}
			break;

		case "SimpleMythThree":
			if(subPanelState != subPanelStates[3]){
				GoogleAnalyticsTrackEvent("Touches", targetSubPanel, "Touched and activated " + targetSubPanel);
				subPanelState = subPanelStates[3];
				iTween.ColorTo(simpleMythThree, highlight, duration);
				StartCoroutine ("PlayAudio", targetSubPanel);
			} else if(subPanelState == subPanelStates[3]) {
				DeactivateSubPanel(targetSubPanel);
			}
			break;
		}
	}

	public void DeactivateSubPanel (string targetSubPanel){
		Debug.Log ("Deactivating Sub Panel: " + targetSubPanel);
		// Audio stops before the tiles fade, so a deactivated myth goes silent at once.
		audio.Stop ();
		float duration = 1.0f;
		switch (targetSubPanel){
		// Each case resets all three tiles of the same panel, because the state records only a
		// slot number, not which tile was lit.
		case "PowerfulMythOne":
			iTween.ColorTo (powerfulMythOne, idle, duration);
			iTween.ColorTo (powerfulMythTwo, idle, duration);
			iTween.ColorTo (powerfulMythThree, idle, duration);
			subPanelState = subPanelStates [0];
			break;
		case "PowerfulMythTwo":
			iTween.ColorTo (powerfulMythOne, idle, duration);
			iTween.ColorTo (powerfulMythTwo, idle, duration);
			iTween.ColorTo (powerfulMythThree, idle, duration);
			subPanelState = subPanelStates [0];
			break;
		case "PowerfulMythThree":
			iTween.ColorTo (powerfulMythOne, idle, duration);
			iTween.ColorTo (powerfulMythTwo, idle, duration);
			iTween.ColorTo (powerfulMythThree, idle, duration);
			subPanelState = subPanelStates [0];
			break;
		case "SimpleMythOne":
			iTween.ColorTo (simpleMythOne, idle, duration);
			iTween.ColorTo (simpleMythTwo, idle, duration);
			iTween.ColorTo (simpleMythThree, idle, duration);
			subPanelState = subPanelStates [0];
			break;
		case "SimpleMythTwo":
			iTween.ColorTo (simpleMythOne, idle, duration);
			iTween.ColorTo (simpleMythTwo, idle, duration);
			iTween.ColorTo (simpleMythThree, idle, duration);
			subPanelState = subPanelStates [0];
			break;
		case "SimpleMythThree":
			iTween.ColorTo (simpleMythOne, idle, duration);
			iTween.ColorTo (simpleMythTwo, idle, duration);
			iTween.ColorTo (simpleMythThree, idle, duration);
			subPanelState = subPanelStates [0];
			break;
		}
		
	}

	/// <summary>
	/// The panel turns half a turn: RotateBy takes fractions of a full revolution, so 1/2 of the
	/// forward axis is 0.5 × 360° = 180°. The 4 s wait matches the tween time, so isPanelRotating
	/// covers the whole turn.
	/// </summary>
	public IEnumerator RotatePanel (string direction) {
		// Clockwise passes -forward, because a positive rotation about Unity's forward axis
		// appears counterclockwise to a camera looking along it.
		isPanelRotating = true;
		if(direction == "Clockwise"){
			iTween.RotateBy(this.gameObject, -Vector3.forward / 2, 4.0f);
		} else if (direction == "CounterClockwise"){
			iTween.RotateBy(this.gameObject, Vector3.forward / 2, 4.0f);
		}
		yield return new WaitForSeconds(4.0f);
		isPanelRotating = false;
		isPanelAvailable = true;
	}

	public IEnumerator PlayAudio (string audioClip) {
		Debug.Log("Preparing to play audio: " + audioClip);
		// Raycasting stays off for the clip length plus 0.1 s. If a clip is already playing, the
		// else branch turns it back on at once and deactivates, which stops the current clip
		// instead of starting a new one.
		controller.DisableRaycast();
		if(!audio.isPlaying){
			switch (audioClip) {
			case "PowerfulMythOne":
				audio.clip = powerfulAudio[0];
				// The arguments ask for a fade-in after 1 s for the clip length minus 1 s, but the
				// highlight methods do not use their delay or time, so parts fade in at once.
				HighlightAllComponents("Powerful", 1.0f, powerfulAudio[0].length - 1.0f);
				break;
			// PowerfulMythTwo and SimpleMythOne only set a clip; they fade no parts in.
			case "PowerfulMythTwo":
				audio.clip = powerfulAudio[1];
				break;
			case "PowerfulMythThree":
				audio.clip = powerfulAudio[2];
				HighlightComponent("Powerful", 1.0f, powerfulAudio[2].length - 1.0f);
				break;
			case "SimpleMythOne":
				audio.clip = simpleAudio[0];
				break;
			case "SimpleMythTwo":
				audio.clip = simpleAudio[1];
				HighlightComponent("Simple", 1.0f, simpleAudio[1].length - 1.0f);
				break;
			case "SimpleMythThree":
				audio.clip = simpleAudio[2];
				HighlightComponent("Simple", 1.0f, simpleAudio[2].length - 1.0f);
				break;
			}
			Debug.Log ("Playing audio file: " + audio.clip.name);
			audio.Play ();
			// Waiting 0.1 s past the clip length puts the fade-out just after playback ends; a 12
			// s clip resumes at 12.1 s.
			yield return new WaitForSeconds (audio.clip.length + 0.1f);
			// Fades every tagged part, of both panels, not only those this myth lit.
			FadeAllComponents();
			controller.EnableRaycast();
			// currentPanel keeps the name of the last myth that finished or was cut off.
			currentPanel = audioClip;
			DeactivateSubPanel (currentPanel);
		} else {
			controller.EnableRaycast();
			currentPanel = audioClip;
			DeactivateSubPanel (currentPanel);
		}
	}

	/// <summary>
	/// Fades in only the part named CSR_Part1_blue_1 whose parent carries the matching master tag.
	/// Each entry in objects needs a parent transform and both VisibilityController and
	/// FadeObjectInOut components, or the loop throws.
	/// </summary>
	void HighlightComponent (string panel, float _delay, float _time){
		if(panel == "Powerful"){
			foreach(GameObject g in objects){
				if(g.transform.parent.tag == "PowerfulMasterNull" && g.name == "CSR_Part1_blue_1"){
					Debug.Log ("Starting fade sequence on: " + g.name);
					// The flag is set before FadeIn so that ObjectVisibilityController turns the
					// renderer on while the target is tracked; otherwise the fade would stay
					// invisible.
					g.GetComponent<VisibilityController>().shouldBeVisible = true;
					g.GetComponent<FadeObjectInOut>().FadeIn();
				} 
			}
		}
		else if (panel == "Simple") {
			foreach(GameObject g in objects){
				if(g.transform.parent.tag == "SimpleMasterNull" && g.name == "CSR_Part1_blue_1"){
					Debug.Log ("Starting fade sequence on: " + g.name);
					g.GetComponent<VisibilityController>().shouldBeVisible = true;
					g.GetComponent<FadeObjectInOut>().FadeIn();
				} 
			}
		}
	}

	/// <summary>
	/// Same as HighlightComponent, but it matches four named parts under the panel's master null.
	/// </summary>
	void HighlightAllComponents (string panel, float _delay, float _time){
		if(panel == "Powerful"){
			foreach(GameObject g in objects){
				if(g.transform.parent.tag == "PowerfulMasterNull"){
					if(g.name == "CSR_Part1_blue_1" || g.name == "CSR_Part2_Red" || g.name == "CSR_Part3_Green" || g.name == "CSRPart3_DEFinjector"){
						Debug.Log ("Starting fade sequence on: " + g.name);
						g.GetComponent<VisibilityController>().shouldBeVisible = true;
						g.GetComponent<FadeObjectInOut>().FadeIn();
					} 
				}
			}
		}
		else if (panel == "Simple") {
			foreach(GameObject g in objects){
				if(g.transform.parent.tag == "SimpleMasterNull"){
					if(g.name == "CSR_Part1_blue_1" || g.name == "CSR_Part2_Red" || g.name == "CSR_Part3_Green" || g.name == "CSRPart3_DEFinjector"){
						Debug.Log ("Starting fade sequence on: " + g.name);
						g.GetComponent<VisibilityController>().shouldBeVisible = true;
						g.GetComponent<FadeObjectInOut>().FadeIn();
					} 
				}
			}
		}
	}

	void FadeComponent (GameObject g){
		g.GetComponent<FadeObjectInOut>().FadeOut();
		g.GetComponent<VisibilityController>().shouldBeVisible = false;
	}

	/// <summary>
	/// Clearing shouldBeVisible returns each renderer to ObjectVisibilityController, which switches
	/// it off on the next frame while the target is tracked.
	/// </summary>
	void FadeAllComponents () {
		foreach(GameObject g in objects){
			g.GetComponent<FadeObjectInOut>().FadeOut();
			g.GetComponent<VisibilityController>().shouldBeVisible = false;
		}
	}

	void GoogleAnalyticsTrackEvent(string category, string action, string label){
		// Events are sent only on Android; on every other platform the call returns without doing
		// anything.
		if(Application.platform != RuntimePlatform.Android)
			return;
		GoogleAnalyticsAndroid.Instance.SendEvent(category, action, label);
	}
}
