using UnityEngine;
using System.Collections.Generic;
 

public class GazeSelectionManager : MonoBehaviour {

/// Physics configuration
 
	/// the ID used for the interactables layer
	private const int LAYER_INTERACTABLE = 9;
	
	/// the hit mask value used to check against the interactable layer
	private const int HITMASK = (1 << LAYER_INTERACTABLE);
	
	//the amount of tolerance allowed in the raycast hit test when initiating an interaction
	private const float SPHERECAST_RADIUS = 0.95f;
	private const float SPHERECAST_DISTANCE = 5;

	private GameObject player;
	private List<GameObject> lastSeenObjs = new List<GameObject>();

	void Start () {
		if(GameObject.FindGameObjectWithTag("MainCamera")!=null) {
			player = GameObject.FindGameObjectWithTag("MainCamera");
		}
	}

	void Update () {
		LookCheck();
	}

	public void LookCheck() {

		List<GameObject> lookChange = lastSeenObjs;

		lastSeenObjs = new List<GameObject>(); //Replace last seen list with new list

		RaycastHit[] hits = Physics.SphereCastAll(player.transform.position, SPHERECAST_RADIUS, player.transform.forward, SPHERECAST_DISTANCE, HITMASK);
		
		for (int i = 0 ; i < hits.Length ; i++) {

			lastSeenObjs.Add(hits[i].collider.gameObject);
			hits[i].collider.gameObject.SendMessage("Seen");

		} 

		for( int i = 0; i < lastSeenObjs.Count; i++) {
			for( int k = 0; k < lookChange.Count; k++) {
				if(lookChange[k] == lastSeenObjs[i]) {
					lookChange.RemoveAt(k);
				}
			}
		}

		for( int i = 0; i < lookChange.Count; i++) {

			lookChange[i].SendMessage("NotSeen");

		}
	}
}
