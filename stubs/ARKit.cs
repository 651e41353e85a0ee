// Stand-ins for the AR kits the scripts name: Vuforia's TrackableBehaviour and ITrackableEventHandler,
// with the call by which the camera (the host) reports a target's new status, and the Marxent kit's
// global tap event, with the call by which the kit (the host) reports a tapped object.
using System;
using System.Collections.Generic;
using UnityEngine;

public interface ITrackableEventHandler {
	void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public class TrackableBehaviour : MonoBehaviour {
	public enum Status { UNKNOWN, UNDEFINED, NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

	List<ITrackableEventHandler> mHandlers = new List<ITrackableEventHandler>();
	Status mStatus;

	public string TrackableName;

	public void RegisterTrackableEventHandler(ITrackableEventHandler handler) {
		mHandlers.Add(handler);
	}

	/// <summary>
	/// The camera reports a new status: each registered handler gets the old and the new one.
	/// </summary>
	public void ReportStatus(Status newStatus) {
		Status previous = mStatus;
		mStatus = newStatus;
		foreach (ITrackableEventHandler handler in mHandlers.ToArray())
			handler.OnTrackableStateChanged(previous, newStatus);
	}
}

public static class MarxentEventManager {
	public static event Action<GameObject> OnARTapEvent;

	/// <summary>
	/// The AR kit reports a tap on an AR object.
	/// </summary>
	public static void ReportTap(GameObject tapped) {
		if (OnARTapEvent != null) OnARTapEvent(tapped);
	}
}
