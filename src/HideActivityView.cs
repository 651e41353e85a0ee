using UnityEngine;
using System.Collections;

public class HideActivityView : MonoBehaviour {
	
	// This is a dirty hack to hide the android activity indicator after loading an AndroidARScene so it doesn't block the camera:
	void Start() {
		StartCoroutine("DisableActivityView");
	}
	
	IEnumerator DisableActivityView() {
		// Waits one second after the scene starts before hiding the progress dialog.
		yield return new WaitForSeconds(1.0f);
		EtceteraAndroid.hideProgressDialog();
		yield break;
	}
}
