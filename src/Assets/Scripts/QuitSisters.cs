/*
 * Quits the application once, after more than 30 seconds of accumulated frame time.
 */
using UnityEngine;

public class QuitSisters : MonoBehaviour {

	private float timer;
	private float time = 30;

	private bool quit;

	void Start () {
	
	}


	void Update () {
	
		timer += Time.deltaTime;

		if (timer > time && !quit) {

			Application.Quit();
			quit = true;

		}

	}
}
