using UnityEngine;

//The hanging doll appears too near the eyes for GazeSelectionManager's sphere cast: this one tells it whether the camera faces it
public class HangingDollGazeManager : MonoBehaviour {

	private const float VIEW_ANGLE = 30;

	private Transform player;
	private GameObject doll;

	void Start () {
		player = GameObject.FindGameObjectWithTag("MainCamera").transform;
		doll = GameObject.Find("HangingDoll");
	}

	void Update () {
		if (Vector3.Angle(player.forward, doll.transform.position - player.position) < VIEW_ANGLE) {
			doll.SendMessage("Seen");
		} else {
			doll.SendMessage("NotSeen");
		}
	}
}
