using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the alpha of this object's renderer material colour in to 1 or out to 0 over fadeTime seconds.
/// A new fade replaces one still running.
/// </summary>
public class FadeObjectInOut : MonoBehaviour {
	public float fadeTime = 1.0f;
	
	public void FadeIn() {
		StopAllCoroutines();
		StartCoroutine(Fade(1.0f));
	}
	
	public void FadeOut() {
		StopAllCoroutines();
		StartCoroutine(Fade(0.0f));
	}
	
	IEnumerator Fade(float alpha) {
		float from = renderer.material.color.a;
		float start = Time.time;
		float t = 0.0f;
		while(t < 1.0f) {
			yield return null;
			t = (Time.time - start) / fadeTime;
			Color color = renderer.material.color;
			color.a = Mathf.Lerp(from, alpha, t);
			renderer.material.color = color;
		}
	}
}
