using UnityEngine;

/// <summary>
/// Touch input is read only on this component, and each tap is routed by the exact name of the
/// collider's GameObject. Panels are routed by the strings "Powerful" and "Simple".
/// </summary>
public class CollisionDetectionController : MonoBehaviour {
	/// <summary>
	/// This script helps to control the scripts that manage both sets of objects, raycast collision detection and animation.
	/// We use a bool value to know which panel trigger to listen to, then when a trigger happens we play a corresponding animation, and turn off raycast detection until the sequence completes.
	/// </summary>
	
	// Panel vars:
	public Panel panel; 
	public Panel currPanel; 
	public Panel powerfulPanel;
	public Panel simplePanel;
	
	// Object vars used for animation:
	public GameObject powerfulObject;
	public GameObject simpleObject;

	/// <summary>
	/// This bool helps us to control when objects respond to raycasts in the scene. 
	/// This bool turns off raycasting until the sequence finishes, a user tries to close a panel in the middle of a sequence, etc.
	/// </summary>
	public bool enableRays = true;
	
	/// <summary>
	/// This property is the maximum distance of the raycast fired from a touch position.
	/// </summary>
	public float rayDist { get; set; }

	/// <summary>
	/// This function is useful if we want to implement panels that are loaded at runtime.
	/// The tag system is valuable for assigning more than one "type" of panel (Powerful/Simple).
	/// It finds any panel instances so that we can dynamically set the correct panel(s) at load-time if necessary.
	/// </summary>
	private void Start() {
		// Infinity puts no length limit on the touch ray, so a collider anywhere along the line
		// from the camera can be hit.
		rayDist = Mathf.Infinity;
	
		// Panels are matched by tag only. A panel with any other tag is logged and ignored, and if
		// two panels share a tag, the last one found wins.
		Panel[] panels = FindSceneObjectsOfType(typeof(Panel)) as Panel[];
		foreach (Panel p in panels) {
			string pName = p.name;
			
			Debug.Log("Found a panel: " + pName);
			switch(p.tag) {
			case "Powerful":
				Debug.Log("Setting reference to " + pName);
				powerfulPanel = p;
				currPanel = powerfulPanel;
				break;
			case "Simple":
				Debug.Log("Setting reference to " + pName);
				simplePanel = p;
				currPanel = simplePanel;
				break;
			}
		}
		// If no tagged panel was found, panel takes whatever currPanel held from the inspector.
		panel = currPanel;
	}

	/// <summary>
	/// On Enable, register for the Global ARObject Tap Event.
	/// Also register for the Etcetera alert button clicked event.
	/// </summary>
	void OnEnable() {
		// Each += here must be matched by the -= in OnDisable. Otherwise re-enabling subscribes
		// twice, and one confirm tap would open the web view twice.
		MarxentEventManager.OnARTapEvent += OnARTapEvent;
		EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
	}

	/// <summary>
	/// When an interactive AR Object receives a tap it pushes the object here, where you can respond to any tap.
	/// This works well, but if we want to do collision detection when an image target has been removed it won't work well, because we have to
	/// grab the tap event separately from the collider.
	/// </summary>
	/// <param name="g"> This is the gameObject that was pushed to the event </param>
	void OnARTapEvent(GameObject g) {
		Debug.Log("An AR Object was tapped: " + g.name);
	}

	/// <summary>
	/// This function helps us to unsubscribe to an action event when
	/// we stop the game from running by switching scenarios.
	/// </summary>
	void OnDisable() {
		MarxentEventManager.OnARTapEvent -= OnARTapEvent;
		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
	}
	
	/// <summary>
	/// This is where we check for collision on Update().
	/// </summary>
	void Update() {
		// If enabled, shoot a 3d ray from the 3d coordinates corresponding to a touch position on a touchscreen (It's really cool):
		if(enableRays && Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began) {
			// Reached once per new first touch. Holding a finger does not repeat it, and touches
			// beyond the first are never looked at.
			Debug.Log("Touch!");
			OnMouseDown();
		}
	}

	/// <summary>
	/// This is our collision detection logic. 
	/// Check changelog.txt to read more about the evolution of this method.
	/// It's worth noting that I experimented a LOT with using the MarxentARKit's event system, 
	/// but I couldn't quite get it down. 
	/// Two things I wanted to do were...
	/// 1. Use the MarxentAR EventManager to record a touchstate.
	/// 2. Register a touch on an AR Object and record its worldspace position, then compare it against the touch state using a Vector3.Distance calculate. 
	/// That compares a touch position to the object at the time it was tapped, converts it into worldspace units and spits it out in meters.
	/// We could fire a collision when that distance is equal to zero (overlap), give it a tolerance (if it's close enough), or whatever we want. 
	/// Anyway, I feel like this method is simpler, more efficient, and although it doesn't seem very performative or elegant, 
	/// it should be great for tablets.
	/// </summary>
	private void OnMouseDown() {
		// This is our raycast collision detection method (It's way cool):
		Ray ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
		RaycastHit hit;
		// Physics.Raycast reports only the closest collider, so a panel in front of a model takes
		// the tap instead of the model.
		if(Physics.Raycast(ray, out hit, rayDist)) {
			GameObject o = hit.collider.gameObject;
			// There is no default case. Renaming a scene object makes its taps do nothing, with no
			// log beyond "Touch!".
			switch(o.transform.name) {
			// AR Powerful Panel Object
			case "Powerful_Animation":
				Debug.Log("Touched the Powerful Engine");
				GoogleAnalyticsTrackEvent("Touches", "Powerful SCR Component with Engine", "Triggered Powerful 3D Animated Sequence");
				StartCoroutine("AnimateObject", o);
				break;
				
			// AR Simple Panel Object
			case "Simple_Animation":
				Debug.Log("Touched the Simple Component");
				GoogleAnalyticsTrackEvent("Touches", "Simple SCR Component", "Triggered Simple 3D Animated Sequence");
				StartCoroutine("AnimateObject", o);
				break;
				
			// AR Simple Panel Wheel Loader Animation
			case "WL_SimpleAnimation":
				Debug.Log("Touched the Simple Wheel Loader");
				GoogleAnalyticsTrackEvent("Touches", "Wheel Loader - Simple", "Triggered Simple Wheel Loader Animated Sequence");
				StartCoroutine("AnimateObject", o);
				break;
			
			// AR Powerful Panel Wheel Loader	
			case "WL_PowerfulAnimation":
				Debug.Log("Touched the Powerful Wheel Loader");
				GoogleAnalyticsTrackEvent("Touches", "Wheel Loader - Powerful", "Triggered Powerful Wheel Loader Animated Sequence");
				StartCoroutine("AnimateObject", o);
				break;

			// AR SCR Logo - Launches Fuel Savings Calculator
			case "SCR Logo":
				Debug.Log("Touched the SCR Logo");
				GoogleAnalyticsTrackEvent("Touches", "SCR Logo", "Triggered the Fuel Savings Calculator Confirmation Dialog");
				StartCoroutine("ShowConfirmDialogSCR");
				break;
				
			// AR Brand Logo - Launches Mobile Website
			case "Case Logo":
				Debug.Log("Touched the Case Logo");
				GoogleAnalyticsTrackEvent("Touches", "Case Logo", "Triggered the Mobile Lead Generation Website Confirmation Dialog");
				StartCoroutine("ShowConfirmDialogCase");
				break;
				
			// AR Powerful Panel
			case "Powerful Panel":					
				Debug.Log("Touched the Powerful Panel");
				StartCoroutine("ActivatePanel", "Powerful");
				break;
				
			// AR Powerful Panel Close Button
			case "Powerful Sub Panel Close Button":
				Debug.Log("Touched the Powerful Subpanel Close Button");
				StartCoroutine("DeactivatePanel", "Powerful");
				break;
				
			// AR Simple Panel
			case "Simple Panel":
				Debug.Log("Touched the Simple Panel");
				StartCoroutine("ActivatePanel", "Simple");
				break;
				
			// AR Simple Panel Close Button
			case "Simple Sub Panel Close Button":
				Debug.Log("Touched the Simple Subpanel Close Button");
				StartCoroutine("DeactivatePanel", "Simple");
				break;
				
			// Powerful Panel Myths	
			case "PowerfulMythOne":
				Debug.Log("Touched the Powerful Subpanel - Myth 1");
				// The object name is passed on unchanged. These case labels must match the ones in
				// ActivateSubPanel, or the tap ends in its default log.
				ActivateSubPanel(o.transform.name);
				break;
			case "PowerfulMythTwo":
				Debug.Log("Touched the Powerful Subpanel - Myth 2");				
				ActivateSubPanel(o.transform.name);
				break;
			case "PowerfulMythThree":
				Debug.Log("Touched the Powerful Subpanel - Myth 3");
				ActivateSubPanel(o.transform.name);
				break;
				
			// Simple Panel Myths	
			case "SimpleMythOne":
				Debug.Log("Touched the Simple Subpanel - Myth 1");
				ActivateSubPanel(o.transform.name);
				break;
			case "SimpleMythTwo":
				Debug.Log("Touched the Simple Subpanel - Myth 2");
				ActivateSubPanel(o.transform.name);
				break;
			case "SimpleMythThree":
				Debug.Log("Touched the Simple Subpanel - Myth 3");
				ActivateSubPanel(o.transform.name);
				break;	
			}
		}
	}
	
	/// <summary>
	/// This function shows a confirmation dialog within Unity that spawns before loading Fuel Savings Calculator.
	/// </summary>
	void ShowConfirmDialogSCR() {
		string title = "Northwind SCR Savings Calculator";
		string message = "Tap 'Yes' to view the mobile Northwind SCR Savings Calculator.";
		string[] buttons = {"Yes", "No"};
		
		// The button text comes back unchanged in alertButtonClickedEvent, which routes only by
		// that text. Relabelling "Yes" breaks the launch.
		EtceteraAndroid.showAlert(title, message, buttons[0], buttons[1]);
	}
	
	/// <summary>
	/// This function shows a confirmation dialog within Unity that spawns before loading the mobile lead generation website.
	/// </summary>
	void ShowConfirmDialogCase() {
		string title = "Northwind Equipment";
		string message = "Tap 'Ok' to request additional information.";
		string[] buttons = {"Ok", "Cancel"};
			
		// The confirm label must differ from the other dialog's ("Yes"), since both dialogs report
		// to the same handler.
		EtceteraAndroid.showAlert(title, message, buttons[0], buttons[1]);
	}
	
	/// <summary>
	/// This function launches the mobile fuel calcuator. We can do more if we want with WebView, but Unity has a great API.
	/// </summary>
	void LaunchFuelCalculator() {
		Debug.Log("Launching Mobile Fuel Calculator");
		string url = "http://scr.northwind.example/wlchoose.html";
		EtceteraAndroid.showWebView(url);		
	}
	
	/// <summary>
	/// This not very well named function opens the mobile lead generation website with WebView within the AR app.
	/// We can always use the Unity Application Launcher API to open the mobile site with the native browser.
	/// </summary>
	void LaunchCaseWebsite() {
		Debug.Log("Launching Northwind Equipment Lead Generation website");
		string url = "http://offers.northwind.example/scr2/";
		EtceteraAndroid.showWebView(url);
	}
	
	/// <summary>
	/// This function captures clicks to the Etcetera modal dialogs and uses an if else to control triggering WebView on confirmation.
	/// </summary>
	/// <param name="text">
	/// A <see cref="System.String"/>
	/// </param>
	void alertButtonClickedEvent(string text) {
		Debug.Log("Alert button clicked: " + text);
		// Any other text, such as "No" or "Cancel", does nothing, and no analytics event is sent
		// for it.
		if(text == "Yes") {
			GoogleAnalyticsTrackEvent("Touches", "Yes", "Touched 'Yes' to launching the Fuel Savings Calculator");
			LaunchFuelCalculator();
		} else if(text == "Ok") {
			GoogleAnalyticsTrackEvent("Touches", "Ok", "Touched 'Ok' to launching the Mobile Lead Generation website");
			LaunchCaseWebsite();	
		}
	}
	
	/// <summary>
	/// This function activates the selected panel.
	/// </summary>
	/// <param name="targetPanel">
	/// A <see cref="System.String"/>
	/// </param>
	void ActivatePanel(string targetPanel) {
		Debug.Log("Activating: " + targetPanel);
		
		if(targetPanel == "Powerful") { 
			// This throws if the matching reference was never found or assigned. Any string other
			// than the two names leaves panel at its previous value, and that panel is acted on.
			panel = powerfulPanel.GetComponent<Panel>(); 
		} else if(targetPanel == "Simple") { 
			panel = simplePanel.GetComponent<Panel>();
		}
		
		// Make sure the panel isn't in the middle of rotating/changing subpanel states
		if(!panel.panelState && !panel.isPanelRotating && panel.subPanelState == 0) {
			panel.ActivatePanel();
		}
	}
	
	/// <summary>
	/// This function deactivate the selected panel.
	/// </summary>
	/// <param name="targetPanel">
	/// A <see cref="System.String"/>
	/// </param>
	void DeactivatePanel(string targetPanel) {
		if(targetPanel == "Powerful") { 
			panel = powerfulPanel.GetComponent<Panel>(); 
		} else if(targetPanel == "Simple") { 
			panel = simplePanel.GetComponent<Panel>();
		}
		
		// Make sure the panel isn't in the middle of rotating/changing subpanel states
		if(panel.panelState && panel.subPanelState == 0 && !panel.isPanelRotating) {
			panel.DeactivatePanel();
		}
	}
	
	void ActivateSubPanel(string targetSubPanel) {
		Debug.Log("About to activate sub panel: " + targetSubPanel);
		switch(targetSubPanel) {
			case "PowerfulMythOne":
			case "PowerfulMythTwo":
			case "PowerfulMythThree":
				Debug.Log("Preparing to activate: " + targetSubPanel);
				// panel is retargeted as well, so later calls act on the panel that owns this sub
				// panel.
				panel = powerfulPanel;
				panel.ActivateSubPanel(targetSubPanel);
				break;
			case "SimpleMythOne":
			case "SimpleMythTwo":
			case "SimpleMythThree":
				Debug.Log("Preparing to activate: " + targetSubPanel);
				panel = simplePanel;
				panel.ActivateSubPanel(targetSubPanel);
				break;
			default:
				Debug.Log("No handler for target sub panel: " + targetSubPanel);
				break;
		}
	}
	
	void DeactivateSubPanel(string targetSubPanel) {
		Debug.Log("About to deactivate sub panel: " + targetSubPanel);
		switch(targetSubPanel) {
			case "PowerfulMythOne":
			case "PowerfulMythTwo":
			case "PowerfulMythThree":
				Debug.Log("Preparing to deactivate: " + targetSubPanel);
				panel = powerfulPanel;
				// subPanelState 0 means no sub panel is showing, so the panel is not asked to
				// close one.
				if(panel.subPanelState != 0) panel.DeactivateSubPanel(targetSubPanel);
				break;
			case "SimpleMythOne":
			case "SimpleMythTwo":
			case "SimpleMythThree":
				Debug.Log("Preparing to deactivate: " + targetSubPanel);
				panel = simplePanel;
				if(panel.subPanelState != 0) panel.DeactivateSubPanel(targetSubPanel);
				break;
			default:
				Debug.Log("No handler for target sub panel: " + targetSubPanel);
				break;
		}
	}
	
	void AnimateWheelLoader(GameObject g) {
		Animation anim = g.GetComponent<Animation>();
		
		// Animation and audio are each started only if not already playing, so a repeat tap never
		// restarts them midway.
		if(!anim.isPlaying) {
			Debug.Log("Playing Wheel Loader Animation");
			anim.Play();
		}
		
		if(!g.audio.isPlaying) {
			Debug.Log("Playing Wheel Loader Audio File");
			g.audio.Play();
		}
	}
	
	/// <summary>
	/// This function calls the AnimateObject method on the "InteractiveObject" script attached to our tagged objects.
	/// </summary>
	/// <param name="g"> 
	/// A <see cref="GameObject"/> This is the gameObject that has been touched by the user. 
	/// </param>
	void AnimateObject(GameObject g) {
		// Deactivate raycast detection until the animation sequence finishes:
		DisableRaycast();
		
		// Only animate the Powerful, Simple and Wheel Loader objects:
		string powerfulTag = "PowerfulObject";
		string simpleTag = "SimpleObject";
		string wheelLoaderTag = "WheelLoader";
		// Rays are already off at this point. Only InteractiveObject turns them back on when the
		// sequence ends.
		if(g.tag == powerfulTag || g.tag == simpleTag || g.tag == wheelLoaderTag) {
			InteractiveObject interactiveObject = g.GetComponent<InteractiveObject>();
			// The tagged object must carry InteractiveObject. GetComponent returns null otherwise,
			// and this call throws.
			interactiveObject.AnimateObject(g);
		}
	}
	
	/// <summary>
	/// This function helps us to turn off the undesirable raycast functionality while an animation/audio file are playing.
	/// </summary>
	public void DisableRaycast() {
		// Only the touch check in Update reads this flag. Alert clicks and the AR tap event are
		// still handled while it is false.
		enableRays = false;
	}
	
	/// <summary>
	/// This function helps us to turn the raycast functionality back on once an animation/audio file has finished.
	/// </summary>
	public void EnableRaycast() {
		enableRays = true;
	}
	
	/// <summary>
	/// This function helps us to fire events in the Google Analytics account for the specific client.
	/// The Analtyics API requires either a Category, Action, or Label value to fire an event, which we populate from within Unity.
	/// This only runs running on an Android device, as to not waste resources on desktop testing.
	/// </summary>
	/// <param name="category">
	/// A <see cref="System.String"/> This is the parent category that the event belongs to. Ex: "Touches"
	/// </param>
	/// <param name="action">
	/// A <see cref="System.String"/> This is the action you want to track. Ex: "Button Press"
	/// </param>
	/// <param name="label">
	/// A <see cref="System.String"/> This is the label of an action. Ex: "Border Button"
	/// </param>
	void GoogleAnalyticsTrackEvent(string category, string action, string label) {
		// In the editor and on other platforms, events are dropped without any log.
		if(Application.platform != RuntimePlatform.Android)
			return;
		
		// Fire events via the API
		GoogleAnalyticsAndroid.Instance.SendEvent(category, action, label);
	}
}
