using System.Collections;
using System.Net.NetworkInformation;
using UnityEngine;

public static class SFun {
	/// <summary>
	/// Finds a descendant by name, depth first, inactive ones included. Null when there is none.
	/// </summary>
	public static GameObject getChildGameObject (GameObject fromGameObject, string withName) {
		foreach (Transform child in fromGameObject.transform) {
			if (child.gameObject.name == withName) {
				return child.gameObject;
			}
			GameObject found = getChildGameObject (child.gameObject, withName);
			if (found != null) {
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Reads "rrggbbaa", for example "ffffff00" for a fully transparent white.
	/// </summary>
	public static Color HexToColor (string hex) {
		return new Color (HexByte (hex, 0), HexByte (hex, 2), HexByte (hex, 4), HexByte (hex, 6));
	}

	static float HexByte (string hex, int start) {
		return System.Convert.ToByte (hex.Substring (start, 2), 16) / 255f;
	}

	/// <summary>
	/// Reports after a frame whether the device has a network connection up.
	/// </summary>
	public static IEnumerator checkInternetConnection (System.Action<bool> action) {
		yield return null;
		action (NetworkInterface.GetIsNetworkAvailable ());
	}

	public static float GetWidth (this RectTransform rectTransform) {
		return rectTransform.rect.width;
	}
}
