/*
 * On start, activates the assigned object and deactivates the sibling named Controller (left).
 */
using UnityEngine;


public class EnableObj : MonoBehaviour {

	public GameObject obj;

	// Use this for initialization
	void Start () {
	
		obj.SetActive(true);
		transform.parent.Find("Controller (left)").gameObject.SetActive(false);
	
	}
}
