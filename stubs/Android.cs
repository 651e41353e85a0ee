// Stand-ins for the Android plug-ins: Etcetera's progress dialog, alert and web view, and Google
// Analytics. They print what they would show, open or send; nothing reaches a network. The user's (the
// host's) press of a button of the alert shown raises EtceteraAndroidManager.alertButtonClickedEvent.
using System;
using UnityEngine;

public static class EtceteraAndroid {
	static string[] mButtons;

	public static void showProgressDialog(string title, string message) {
		Debug.Log("[Android] progress dialog shown: " + message);
	}

	public static void hideProgressDialog() {
		Debug.Log("[Android] progress dialog hidden");
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton) {
		mButtons = new[] { positiveButton, negativeButton };
		Debug.Log("[Android] alert: " + title + " - " + message + " [" + positiveButton + "] [" + negativeButton + "]");
	}

	public static void showWebView(string url) {
		Debug.Log("[Android] web view would open " + url);
	}

	/// <summary>
	/// The user presses a button of the alert shown, which closes it; a button no alert shows does
	/// nothing.
	/// </summary>
	public static void PressButton(string button) {
		if (mButtons == null || Array.IndexOf(mButtons, button) < 0) return;
		mButtons = null;
		EtceteraAndroidManager.alertButtonClicked(button);
	}

	internal static void Reset() {
		mButtons = null;
	}
}

public static class EtceteraAndroidManager {
	public static event Action<string> alertButtonClickedEvent;

	internal static void alertButtonClicked(string button) {
		if (alertButtonClickedEvent != null) alertButtonClickedEvent(button);
	}
}

public class GoogleAnalyticsAndroid {
	public static readonly GoogleAnalyticsAndroid Instance = new GoogleAnalyticsAndroid();

	public void InitGoogleAnalytics() {
		Debug.Log("[Analytics] init");
	}

	public void SendView(string name) {
		Debug.Log("[Analytics] view " + name);
	}

	public void SendEvent(string category, string action, string label) {
		Debug.Log("[Analytics] event " + category + " / " + action + " / " + label);
	}
}
