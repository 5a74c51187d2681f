// Stand-in for the Android toast and dialog plug-in: a toast or a dialog prints one line.
using System;

public class UnityAndroidExtras
{
	public static UnityAndroidExtras instance = new UnityAndroidExtras ();
	public static event Action onAlertViewButtonClicked, onAlertViewNegativeButtonClicked;

	public void Init () { }

	public void makeToast (string text, int duration) => Console.WriteLine ("toast: " + text);

	public void alert (string text, string okText) => Console.WriteLine ("dialog: " + text + " [" + okText + "]");

	public void alert (string text, string okText, string cancelText) => Console.WriteLine ("dialog: " + text + " [" + okText + "] [" + cancelText + "]");
}
