/*
 * Turns the doll head toward the object tagged MainCamera every frame; player stays null if no
 * such object exists at start.
 */
using UnityEngine;

public class DollLook : MonoBehaviour {
	public GameObject dollHead; 
		
	private Transform player;
	
	void Start () {
		if(GameObject.FindGameObjectWithTag("MainCamera")!=null) {
			player = GameObject.FindGameObjectWithTag("MainCamera").transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
		dollHead.transform.LookAt(player);
	}
}
