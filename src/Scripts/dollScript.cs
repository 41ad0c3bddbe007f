/*
 * Makes the hanging doll appear in front of the player and ends the hanging segment. Appear shows
 * the doll, enables the gaze manager, blacks out the lights and places this object near the
 * camera. Once it is triggered and has been seen for a second, a stinger plays, lightning flashes,
 * the overlay turns opaque and the timeline advances.
 */
using UnityEngine;

public class dollScript : MonoBehaviour {

	public GameObject doll;

	public SteamVR_Overlay overlay;

	private bool triggered;
	private bool seen;

	private float timer;
	private float time = 1;

	private bool end;
	private bool stingerPlayed;

	private bool debug = true;
	

	void Update () {

		// debug starts true, so this timed Appear branch is off; setting it false makes Appear run
		// after one second.
		if (!debug) {
			timer += Time.deltaTime;

			if (timer > time) {
				Appear();
				debug = true;
				timer = 0;
			}
		}

		if (seen && triggered && !end) {

			if (!stingerPlayed) {
				GetComponent<AudioSource>().Play();
				stingerPlayed = true;
			}
			timer += Time.deltaTime;
			if (timer > time) {
				end = true;

				GameObject.Find("Lights/Lightning").GetComponent<Lightning>().LightningClap(0.5f);
				overlay.alpha = 1;

				TimelineManager.main.NextSegment();

			}
		}

	}

	//Interactable object conditionals:
	public void Seen() {
		seen = true;
	}
	public void NotSeen() {
		seen = false;
	}

	public void Appear() {

		doll.SetActive(true);
		
		GameObject.Find("GameManager").GetComponent<HangingDollGazeManager>().enabled = true;
		
		GameObject player = GameObject.Find("Controllers/[CameraRig]/Camera (head)/Camera (eye)");
		GameObject.Find("Lights").GetComponent<LightManager>().BlackOut(0.7f, 1);
		
		// A world-space offset of (-0.125, 0, 0.25) from the camera, independent of which way the
		// camera faces.
		transform.position = player.transform.position + new Vector3(-0.5f, 0, 1) * 0.25f;
		
		transform.LookAt (player.transform.position);
		
		Vector3 euler = transform.eulerAngles;
		// Zeroing x and z keeps only the yaw, so the object faces the player without tilting.
		euler.x = 0;
		euler.z = 0;
		transform.eulerAngles = euler;
		
		triggered = true;

	}

}
