/*
 * Stores whether the object is currently seen, set by the Seen and NotSeen messages.
 */
using UnityEngine;

public class InteractableObjScript : MonoBehaviour {

	public bool seen;

	public void Seen() {
		seen = true;
	}
	public void NotSeen() {
		seen = false;
	}

}
