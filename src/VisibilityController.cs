using UnityEngine;

public class VisibilityController : MonoBehaviour
{
	/// <summary>
	/// Only logged at Start; changing it later has no effect here.
	/// </summary>
	public bool shouldBeVisible;

	// Use this for initialization
	void Start ()
	{
		// Runs once, before the first frame this component is enabled.
		Debug.Log ("Object: " + gameObject + " shouldBeVisible set to: " + shouldBeVisible);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
