/*
 * Runs the chandelier scene as a state machine that starts once the timeline reaches Hanging.
 * After 10 seconds in that segment, a coroutine lights the candles one by one. The chair must then
 * be seen after at least 3 more seconds to play its sound and animation. When the chair animation
 * ends, the haunting starts and the flashlight flickers. After 1.5 seconds of the chandelier being
 * seen, everything is hidden, the flashlight is disabled and the hanging doll appears.
 */
using UnityEngine;
using System.Collections;

public class chandelierScript : MonoBehaviour {

	public enum ChandelierSeq {Disabled, Lighting, Candles, Chair, Hanging, End}

	/// <summary>
	/// Starts as Disabled, the enum's first value, so Update waits for the timeline.
	/// </summary>
	private ChandelierSeq sequence;

	public GameObject[] candles;
	public Light chandelierLight;

	public GameObject[] girl;
	public GameObject chair;

	public Light flashlight;

	private float timer;

	private float time = 4;
	private float timeStart = 10;
	private float timeChair = 3;
	private float endTime = 1.5f;

	private bool seen;

	void Start () {

		foreach (GameObject i in candles) 
		{
			i.SetActive(false);
		}

		foreach (GameObject i in girl) 
		{
			i.SetActive(false);
		}

		chandelierLight.intensity = 0;
	
	}

		
	void Update () {

		switch (sequence) {
		case ChandelierSeq.Lighting:

			// Stays here while LightCandles runs; the coroutine itself moves the state to Candles.
			break;

		case ChandelierSeq.Candles:

			timer += Time.deltaTime;

			// The timer counts from the moment Candles began, so the chair may be seen any time
			// after 3 seconds; its seen flag comes from InteractableObjScript.
			if (timer > timeChair && chair.GetComponent<InteractableObjScript>().seen) { //Once that seat has been seen for 3 seconds... Set off the sound cues

				chair.GetComponent<AudioSource>().Play();	
				chair.GetComponent<Animation>().Play();

				sequence = ChandelierSeq.Chair;
				timer = 0;

			}

			

			break;

		case ChandelierSeq.Chair:

			if (!chair.GetComponent<Animation>().isPlaying) {
				StartHaunting();
				
				GameObject.Find("Controllers/[CameraRig]/Controller (right)/mem_Flashlight_Prefab/").GetComponent<FlashlightController>().FlashlightFlicker(true);

				sequence = ChandelierSeq.Hanging;
			}

			break;

		case ChandelierSeq.Hanging: //Wait for player to see it and animate the scene.

			if (seen) { //After the player sees it. Wait a few seconds, then cut out scene

				// The timer was reset when the chair played and does not grow in Chair, so it
				// counts only frames spent seen here.
				timer += Time.deltaTime;

				if (timer > endTime) {

					StopHaunting();
					sequence = ChandelierSeq.End;

				}
			
			}

			break;

		case ChandelierSeq.End:

			break;

		case ChandelierSeq.Disabled:

			if (TimelineManager.main.StorySeg == TimelineManager.StorySegment.Hanging) {
				timer +=Time.deltaTime;

				if (timer > timeStart) {
					StartChandelier();
					sequence = ChandelierSeq.Lighting;
					timer = 0;
				}
			}

			break;

		default:
			break;
		
		}

	}

	public void StartHaunting () {
		GetComponent<AudioSource>().Play();
		GetComponent<Animation>().Play();

		foreach (GameObject i in girl) 
		{
			i.SetActive(true);
		}

	}

	public void StopHaunting () {

		foreach (GameObject i in girl) 
		{
			i.SetActive(false);
		}

		foreach (GameObject i in candles) 
		{
			i.SetActive(false);
		}
		
		chandelierLight.intensity = 0;

		GameObject.Find("Controllers/[CameraRig]/Controller (right)/mem_Flashlight_Prefab/").GetComponent<FlashlightController>().FlashlightFlicker(false);
		GameObject.Find("Controllers/[CameraRig]/Controller (right)/mem_Flashlight_Prefab/").GetComponent<FlashlightController>().DisableFlashlight();

		GameObject.Find("HangingDoll").GetComponent<dollScript>().Appear();

	}
	
	IEnumerator LightCandles() {

		int j = 0;

		while (j < candles.Length) {

			candles[j].SetActive(true);

			// Each candle adds 0.1 intensity, 1.5 seconds apart; six candles, for example, take 9
			// seconds and end at 0.6.
			chandelierLight.intensity += 0.1f;
		
			yield return new WaitForSeconds(1.5f);

			j++;
		}

		sequence = ChandelierSeq.Candles;
	}

	public void StartChandelier() {

		StartCoroutine(LightCandles());

	}

	//Interactable object conditionals:
	public void Seen() {
		seen = true;
	}
	public void NotSeen() {
		seen = false;
	}
}
