using UnityEngine;

/// <summary>
/// The guns scroll: lays the skins in its "Content" side by side, a screen width apart, and snaps
/// the content so that one of them fills the scroll.
/// </summary>
public class HorizontalScrollSnap_Guns : MonoBehaviour {
	/// <summary>
	/// gun is 1-based, like MainController.currentGun.
	/// </summary>
	public void SetGun (int gun) {
		Transform content = SFun.getChildGameObject (gameObject, "Content").transform;
		int page = 0;
		foreach (Transform skin in content) {
			skin.localPosition = new Vector3 (page * Screen.width, 0, 0);
			page++;
		}
		content.localPosition = new Vector3 ((1 - gun) * Screen.width, 0, 0);
	}
}
