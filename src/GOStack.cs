/*
 * Pools copies of a template object under an optional parent. The constructor creates inactive
 * copies up front. Get returns the first inactive copy, or adds a new copy to the list when none
 * is free. Reset deactivates every copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class GOStack {
	private List<GameObject> objects = new List<GameObject>();
	private GameObject parent;
	private GameObject template;

	public GOStack(GameObject parent, GameObject template, int size = 20) {
		this.parent = parent;
		this.template = template;
		for (int i = 0; i < size; i++) {
			objects.Add ((GameObject)GameObject.Instantiate (template));
			objects [i].SetActive (false);
			if (parent != null) {
				objects [i].transform.SetParent (parent.transform);
			}
		}
	}

	public void Reset(){
		for (int i = 0; i < objects.Count; i++) {
			objects [i].SetActive (false);
		}
	}

	/// <summary>
	/// Get does not activate what it returns, so the caller must activate the object to mark it as
	/// taken. Two calls with no activation in between return the same object.
	/// </summary>
	public GameObject Get(){
		for (int i = 0; i < objects.Count; i++) {
			if (!objects [i].activeSelf) {
				return objects [i];
			}
		}
		objects.Add ((GameObject)GameObject.Instantiate (template));
		if (parent != null) {
			objects [objects.Count - 1].transform.SetParent (parent.transform);
		}
		return objects [objects.Count - 1];
	}
}
