// Plain stand-in for the Prime31 Etcetera plug-in (native Android dialogs, a device service): alerts,
// progress dialogs and review prompts are printed; the example's `alert BUTTON` presses a button of
// the alert showing, which raises alertButtonClickedEvent.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	internal static string[] alertButtons = new string[0];

	public static void showAlert(string title, string message, string positiveButton) { showAlert(title, message, positiveButton, null); }
	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		alertButtons = negativeButton == null ? new[] { positiveButton } : new[] { positiveButton, negativeButton };
		Engine.Print("Alert: " + title + " - " + message + " [" + string.Join("] [", alertButtons) + "]");
	}
	public static void showProgressDialog(string title, string message) { Engine.Print("Progress dialog: " + title + " - " + message); }
	public static void hideProgressDialog() { Engine.Print("Progress dialog closed"); }
	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
	{
		Engine.Print("Review prompt: " + title + " - " + message);
	}
}

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;

	/// <summary>Presses a button of the alert that is showing; false when no alert shows that button.</summary>
	public static bool PressAlertButton(string button)
	{
		if (Array.IndexOf(EtceteraAndroid.alertButtons, button) < 0) return false;
		EtceteraAndroid.alertButtons = new string[0];
		if (alertButtonClickedEvent != null) alertButtonClickedEvent(button);
		return true;
	}
}
