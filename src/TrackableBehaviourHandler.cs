/*
 * Listens for Vuforia tracking changes on the attached TrackableBehaviour and shows or hides the
 * target's child content to match. DETECTED and TRACKED count as found, and any other status
 * counts as lost. Renderers on objects that have a VisibilityController are skipped in both
 * directions and left to ObjectVisibilityController, which reads isTracking each frame.
 */
using UnityEngine;

public class TrackableBehaviourHandler : MonoBehaviour, 
ITrackableEventHandler {
	private TrackableBehaviour mTrackableBehaviour;

	public bool isTracking;

	public TrackableBehaviourHandler powerfulTbh;
	public TrackableBehaviourHandler simpleTbh;
	public GameObject[] objects;
		
	void Start()
	{
		this.mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		// Without a TrackableBehaviour no handler is registered, so the target stays in the lost
		// state set just below.
		if (this.mTrackableBehaviour)
		{
			this.mTrackableBehaviour.RegisterTrackableEventHandler(this);
		} 
		// Starts hidden until Vuforia reports detection.
		OnTrackingLost ();
	}
	
	
	public void OnTrackableStateChanged(
		TrackableBehaviour.Status previousStatus,
		TrackableBehaviour.Status newStatus)
	{
		if (newStatus == TrackableBehaviour.Status.DETECTED ||
		    newStatus == TrackableBehaviour.Status.TRACKED)
		{
			OnTrackingFound();
		}
		else
		{
			OnTrackingLost();
		}
	}
	
	void OnTrackingFound()
	{
		isTracking = true;
		// GetComponentsInChildren includes this object's own components but only active children,
		// so children activated later are not switched.
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
		Collider[] colliderComponents = GetComponentsInChildren<Collider>();
		TrailRenderer[] trailRendererComponents = GetComponentsInChildren<TrailRenderer> ();
		foreach (Renderer component in rendererComponents)
		{
			if(component.gameObject.GetComponent<VisibilityController>() == null){
				component.enabled = true;
			}
		}
		
		foreach (Collider component in colliderComponents)
		{
			component.enabled = true;
		}
		
		// TrailRenderer derives from Renderer, so a trail on an object with a VisibilityController
		// is skipped by the first loop but is still switched here.
		foreach (TrailRenderer component in trailRendererComponents){
			component.enabled = true;
		}
		
		Debug.Log ("Trackable " + mTrackableBehaviour.TrackableName + " found");
	}
	
	
	void OnTrackingLost()
	{
		isTracking = false;
		
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
		Collider[] colliderComponents = GetComponentsInChildren<Collider>();
		TrailRenderer[] trailRendererComponents = GetComponentsInChildren<TrailRenderer> ();
		
		foreach (Renderer component in rendererComponents)
		{
			if(component.gameObject.GetComponent<VisibilityController>() == null){
				component.enabled = false;
			}
		}
		
		foreach (Collider component in colliderComponents)
		{
			component.enabled = false;
		}
		
		foreach (TrailRenderer component in trailRendererComponents){
			component.enabled = false;
		}
		
		Debug.Log ("Trackable " + (mTrackableBehaviour ? mTrackableBehaviour.TrackableName : name) + " lost");
	}
}
