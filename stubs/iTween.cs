// Stand-in for the iTween tweening plug-in: ColorTo and RotateBy, each a component on the target that
// moves the value frame by frame over the given time and then removes itself.
using System;
using UnityEngine;

public class iTween : MonoBehaviour {
	Action<float> mApply;
	float mStart, mTime;

	/// <summary>
	/// Moves the colour of the target's renderer material to the colour.
	/// </summary>
	public static void ColorTo(GameObject target, Color color, float time) {
		Material material = target.renderer.material;
		Color from = material.color;
		Tween(target, time, t => material.color = new Color(Mathf.Lerp(from.r, color.r, t), Mathf.Lerp(from.g, color.g, t), Mathf.Lerp(from.b, color.b, t), Mathf.Lerp(from.a, color.a, t)));
	}

	/// <summary>
	/// Turns the target's angles by amount times a full turn (360 degrees).
	/// </summary>
	public static void RotateBy(GameObject target, Vector3 amount, float time) {
		Transform transform = target.transform;
		Vector3 from = transform.eulerAngles;
		Tween(target, time, t => transform.eulerAngles = from + amount * (360 * t));
	}

	static void Tween(GameObject target, float time, Action<float> apply) {
		iTween tween = target.AddComponent<iTween>();
		tween.mApply = apply;
		tween.mStart = Time.time;
		tween.mTime = time;
	}

	void Update() {
		float t = Math.Min((Time.time - mStart) / mTime, 1.0f);
		mApply(t);
		if (t >= 1.0f) Destroy(this);
	}
}
