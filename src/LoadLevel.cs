using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This script is an attempt to use an async scene load with an Android progress dialog that doesn't block the camera. 
/// I ended up getting away from it since it was still blocking on resume and it wasn't needed with platform splash screens.
/// </summary>
public class LoadLevel : MonoBehaviour {
	public bool isLoading;
	
	IEnumerator LoadScene() {
		// Only allow one instance:
		
		if(!isLoading) {
			yield return StartCoroutine("LoadLevelAsync");			
		}
	}
	
	IEnumerator LoadLevelAsync() {
		isLoading = true;
		
		// Asynchronously set set message and method name strings to empty to execute a radially blocking android progress dialog:
		EtceteraAndroid.showProgressDialog(string.Empty, "Loading");
		
		// Implicit version because Level properties are set:
		AsyncOperation async = Application.LoadLevelAsync("ARScene");
		
		// Debug info:
		Debug.Log("Loading... (Async)");
		
		// Loop until the load information is completed:
		while(!async.isDone) {
			// Progress is logged every frame until the load completes.
			Debug.Log("Loading... " + async.progress);
			yield return null;
		} 
	}
}
