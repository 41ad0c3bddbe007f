/*
 * Plays a timed VR intro sequence as a state machine over IntroTimeline. Update adds frame time to
 * a shared timer and, once a state's delay passes or the right controller's trigger is pressed,
 * advances by assigning the Timeline property. The setter runs each state's one-time entry
 * actions, such as killing the lights, fading instructions in or out, or loading the next level.
 * Seen and NotSeen keep a flag for gaze-driven messages, and Fade animates TextMesh alpha over
 * several frames.
 */
using UnityEngine;
using System.Collections;
using Valve.VR;

public class IntroText : MonoBehaviour {

	public enum IntroTimeline {Start, Presents, LightsOut, TurnOn, Sisters, TurnOff, End}

	public GameObject title;
	public GameObject presents;
	public GameObject ow;

	public Light spotlight;

	public GameObject particles;

	public GameObject instruct1;
	public GameObject instruct2;

	public AudioSource music;
	public AudioSource footsteps;
	public AudioSource lightsoutSFX;

	public GameObject overlay;

	private bool seen;
	private float timer;
	private float presentsAlpha;
	private int deviceIndex;

	public IntroTimeline timeline;

	private float startTime = 4;
	private float presentsTime = 3;
	private float lightsOutTime = 5;


	/// <summary>
	/// Assigning the property rather than the field is what runs the entry actions; Start and
	/// Presents have none.
	/// </summary>
	public IntroTimeline Timeline { //Allows other events to progress the story
		get {
			return timeline;
		} set {
			timeline = value;

			switch (timeline) {
			case IntroTimeline.Start:

				break;

			case IntroTimeline.Presents:

				break;

			case IntroTimeline.LightsOut:

				ow.SetActive(false);
				presents.SetActive(false);
				spotlight.enabled = false;
				particles.SetActive(false);

				spotlight.GetComponent<LightFlicker>().StopFlicker();
				spotlight.GetComponent<AudioSource>().Stop();

				lightsoutSFX.Play();

				break;

			case IntroTimeline.TurnOn:

				instruct1.SetActive(true);
				instruct1.GetComponent<TextMesh>().color = new Color(1,1,1,0);
				StartCoroutine(Fade(2f, 1f, instruct1)); //Make them appear

				break;

			case IntroTimeline.Sisters:

				instruct1.SetActive(false);
				StartCoroutine(Fade(1f, 0f, instruct1)); //Make them disapear

				break;

			case IntroTimeline.TurnOff:
				instruct2.SetActive(true);
				instruct2.GetComponent<TextMesh>().color = new Color(1,1,1,0);
				StartCoroutine(Fade(2f, 1f, instruct2)); //Make them appear
				break;

			case IntroTimeline.End:

				SteamVR_LoadLevel.Begin("test_newroom", false, 2.0f, 0, 0, 0, 1);

				break;

			default:
				break;
			}
		}
	}

	
	/// <summary>
	/// The presents text starts red and fully transparent, so the Presents state can fade it in
	/// from zero.
	/// </summary>
	void Start () {
		title.SetActive(false);
		presents.GetComponent<Renderer>().material.color = new Color(1,0,0,0);


	}

	/// <summary>
	/// Turns the intro to face the head camera's rotation at load time, so the text appears in
	/// front of the player.
	/// </summary>
	void Awake() {
		transform.rotation = GameObject.Find("Controllers/[CameraRig]/Camera (head)").transform.rotation;
	}

	void Update() {
		// Most transitions set timer back to 0, so each delay is measured from the start of its
		// state.
		timer += Time.deltaTime;

		switch (timeline) {
		case IntroTimeline.Start:
			if (timer > startTime) { 

				presents.SetActive(true); 

				Timeline = IntroTimeline.Presents; 
				timer = 0; 
			}
			break;

		case IntroTimeline.Presents: //Drags out previous fade in
			// The alpha grows linearly with time, for example 1.5s / 3 = 0.5, and reaches full
			// opacity at 3s.
			presentsAlpha = (timer / presentsTime); 
			presents.GetComponent<Renderer>().material.color = new Color(1,0,0, presentsAlpha);

			// After 3.5s the flicker and its sound start once; the isPlaying check keeps the audio
			// from restarting every frame.
			if (timer > 3.5f) {
				if (!spotlight.GetComponent<AudioSource>().isPlaying) {

					spotlight.GetComponent<LightFlicker>().enabled = true;
					spotlight.GetComponent<AudioSource>().Play();

				}
			}

			if (timer > lightsOutTime) {

				Timeline = IntroTimeline.LightsOut;
				timer = 0;

			}

			break;

		case IntroTimeline.LightsOut:
			
			if (timer > 3f) {

				footsteps.Play();
				timer = 0;
				Timeline = IntroTimeline.TurnOn;

			}

			break;

		case IntroTimeline.TurnOn:

			// The flashlight's device index picks which controller's trigger press counts.
			FlashlightController flash = GameObject.Find("Controllers/[CameraRig]/Controller (right)/mem_Flashlight_Prefab").GetComponent<FlashlightController>();
			if (SteamVR_Controller.Input (flash.GetDeviceIndex()).GetPressDown(SteamVR_Controller.ButtonMask.Trigger)) {

				timer = 0;
				Timeline = IntroTimeline.Sisters;

			}

			break;

		case IntroTimeline.Sisters:

			if (!seen) {
				if(!title.activeSelf) {
					title.SetActive(true); //Make Title appear
				}
			}

			if (timer > 5f) { //If 5 seconds has passed after title appears or after 5 seconds has been met for title to be seen and it isn't

				Timeline = IntroTimeline.TurnOff;

			}

			break;

		case IntroTimeline.TurnOff:

			FlashlightController flashlight = GameObject.Find("Controllers/[CameraRig]/Controller (right)/mem_Flashlight_Prefab").GetComponent<FlashlightController>();
			if (SteamVR_Controller.Input (flashlight.GetDeviceIndex()).GetPressDown(SteamVR_Controller.ButtonMask.Trigger)) {

				Timeline = IntroTimeline.End;

			}

			break;

		case IntroTimeline.End:

			StartCoroutine(Fade(1f, 0f, instruct2)); //Make them disapear
			overlay.SetActive(true);
			title.SetActive(false);

			break;
		
		default:
			break;

		}


	}

	/// <summary>
	/// Seen and NotSeen set the flag that decides whether the Sisters state shows the title.
	/// </summary>
	public void Seen() {
		seen = true;
	}
	public void NotSeen() {
		seen = false;
	}

	/// <summary>
	/// t advances by deltaTime / duration, so the loop runs for about duration seconds, for example
	/// about 120 frames for 2s at 60 fps. Each frame the alpha is interpolated from the text's
	/// starting alpha toward fadeValue.
	/// </summary>
	IEnumerator Fade (float duration, float fadeValue, GameObject fadeThis) {
		float alpha = fadeThis.GetComponent<TextMesh>().color.a;
		
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime * (1.0f/duration)) {
			Color newColor = new Color(1f, 1f, 1f, Mathf.Lerp(alpha, fadeValue, t));
			fadeThis.GetComponent<TextMesh>().color = newColor;
			yield return null; //wait 1 frame
		}
	}

}
