using UnityEngine;

public class GoogleAnalyticsTracking : MonoBehaviour {
	
	/// <summary>
	/// When the application starts, make sure it doesn't die on scene files.
	/// Most of this is worthless because we use None destroy. 
	/// Might be useful if we still use this approach but rearchitect a clean way to make sure it doesnt destroy anything.
	/// </summary>
	void Awake() {
		// This object survives scene loads, so OnLevelWasLoaded keeps sending a view for every
		// later scene.
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// This function helps us to check if running on Android, and if so runs the Intalling GoogleAnalytics gameObject so that we can send events.
	/// It also sends an initial pageview when the script loads.
	/// </summary>
	void Start() {
		// Unity does not call OnLevelWasLoaded for the first scene, so the first view is sent from
		// here.
		Debug.Log("******************Start() of GoogleAnalyticsTracking Script******************");
		
		// We shouldn't run this script unless running on Android:
		if(Application.platform != RuntimePlatform.Android)
			return;
		
		Debug.Log("Calling InitGoogleAnalytics()");
		// Install GoogleAnalytics object:
		GoogleAnalyticsAndroid.Instance.InitGoogleAnalytics();
		
		// Checkpoint to make sure we fire off a view event on the first pageview:
		GoogleAnalyticsAndroid.Instance.SendView(Application.loadedLevelName);
	}
	
	/// <summary>
	/// This watches if a level has been loaded, and then triggers a pageview. 
	/// It would be good to extend this out so we can track actions on page 2 and page 3 of the panels.
	/// </summary>
	void OnLevelWasLoaded() {
		Debug.Log("******************Level was loaded, sending page view: " + Application.loadedLevelName + " ******************");
		// We shouldn't run this script unless running on Android:
		if(Application.platform != RuntimePlatform.Android)
			return;
		
		// Send a view event:
		GoogleAnalyticsAndroid.Instance.SendView(Application.loadedLevelName);
	}	
}
