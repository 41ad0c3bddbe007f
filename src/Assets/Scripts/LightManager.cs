using UnityEngine;

public class LightManager : MonoBehaviour {

	public GameObject lightning;

	public Light[] smallLights; //Array of lights in the room
	public Light direcLight1;
	public Light direcLight2;
	public Light pointlight;
	public Light lightPool;
	public Light flashlight;

	public SteamVR_Overlay overlay;

	private float overlayAlpha;
	private float direcLightIntent1;
	private float direcLightIntent2;

	private float timer;

	private float time = 5; //default blackout time
	private float pitchBlackTime = 1.5f; //default blackout time
	private float testTime = 2;

	private bool blackout = false;
	private bool pitchBlack = false;

	private bool test = true;

	void Start () {

		lightning.SetActive(true);

		direcLightIntent1 = 0.5f;
		direcLightIntent2 = 0.1f;

		overlay.alpha = 0;
		overlay.enabled = false;
	}

	void Update () {

		if (!test) {
			timer += Time.deltaTime;

			if (timer > testTime) {
				test = true;
				BlackOut(0.25f, 2);
				timer = 0;
			}
		}

		if (blackout) {

			timer += Time.deltaTime;

			if (pitchBlack) { //Make the black 'overlay' last a little bit - then finish in the update
				if (timer > pitchBlackTime) {
					pitchBlack = false;
					timer = 0;
				}
			} else { //Slowly increase the light

				direcLight2.intensity = timer/time * (direcLightIntent2/2); 
				direcLight1.intensity = timer/time * (direcLightIntent1/2);

				if (timer > time) {
				
					blackout = false;

				}

			}

		}

	}

	public void BlackOut (float alpha, float duration) { //Duration is how long over the light should take to rise.

		foreach (Light i in smallLights) {
			i.enabled = false;
		}

		direcLight1.intensity = 0;
		direcLight2.intensity = 0;
		pointlight.intensity = 0;
		lightPool.intensity = 0;
		
		GetComponent<AudioSource>().Play();

		direcLight2.intensity = 0;
		direcLight1.intensity = 0;
		
		GameObject.Find("Controllers/[CameraRig]/Controller (right)/mem_Flashlight_Prefab/").GetComponent<FlashlightController>().FlashlightOff();

		time = duration;

		blackout = true;
		pitchBlack = true;

	}
}
