/*
 * After Trigger shows the doll and plays its sound, Update adds up the time the doll is looked at,
 * as Seen and NotSeen report. Past three seconds it hides the doll, blacks out the lights and
 * moves the timeline on. Once the five-second blackout ends, it moves the timeline on again.
 */
using UnityEngine;

public class pointDollScript : MonoBehaviour {

	public GameObject doll;

	private float timer;

	private bool seen;
	private bool triggered;
	private bool blackout;

	private float time = 3;
	private float blackoutTime = 5;

	void Update () {

		if (triggered && seen && !blackout) {
			timer += Time.deltaTime;
			if (timer > time) {
				blackout = true;
				timer = 0;

				doll.SetActive(false);
				GameObject.Find("Lights").GetComponent<LightManager>().BlackOut(1, blackoutTime);

				TimelineManager.main.NextSegment();
			}
		}

		if (blackout && triggered) {
			timer += Time.deltaTime;
			if (timer > blackoutTime) { //the lights are back
				triggered = false;
				TimelineManager.main.NextSegment();
			}
		}

	}

	public void Trigger () {
		triggered = true;
		doll.SetActive(true);
		GetComponent<AudioSource>().Play();
	}
	//Interactable object functions
	public void Seen() {
		seen = true;
	}
	public void NotSeen() {
		seen = false;
	}
}
