/*
 * Sets a UI Text's font size to its RectTransform height, cut to a whole number. Update keeps
 * retrying each frame until layout reports a positive height.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontFitter : MonoBehaviour {
	int height;	
	
	void Update () {	
		if (height == 0) {
			// A rect height of 48.7 casts to 48, which becomes the font size.
			height = (int)GetComponent<RectTransform>().rect.height;
			if (height > 0) {
				GetComponent<Text>().fontSize = height;
			}
		}		
	}

	public void SetSize() {
		height = (int)GetComponent<RectTransform>().rect.height;
		if (height > 0) {
			GetComponent<Text>().fontSize = height;
		}		
	}
}
