using UnityEngine;

public class clockScript : MonoBehaviour {

	public bool triggered;

	private bool nextEvent;

	void Update () {

		//once the chime is over, move the story on
		if (triggered && !nextEvent && !GetComponent<AudioSource>().isPlaying) {
			nextEvent = true;
			TimelineManager.main.NextSegment();
		}

	}

	public void Trigger () {
		triggered = true;
		GetComponent<AudioSource>().Play();
	}
}
