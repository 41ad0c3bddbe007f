/*
 * Drives a handheld flashlight on the rightmost tracked controller. Each trigger press toggles the
 * spot and point lights and the glass and bulb emission, and plays the trigger animation forward;
 * each release plays it backward. Other scripts call FlashlightOff, DisableFlashlight and
 * FlashlightFlicker. While flicker is set and the light is on, the spotlight toggles at random
 * delays.
 */
using UnityEngine;
using Valve.VR;

public class FlashlightController : MonoBehaviour {

	public MeshRenderer viveController;

	private Material emissionMat1;
	private Material emissionMat2;

	private Light spotLight;
	private Light pointLight;


	private Animation anim;

	public bool flashlightEnabled = true;
	private bool flashlightOn = false;

	private int deviceIndex;

	private bool flicker = false;
	private float minFlickerSpeed = 0.1f;
	private float maxFlickerSpeed = 1f;

	void Start () {

		spotLight = transform.Find("Spotlight").GetComponent<Light>();
		pointLight = transform.Find("Point light").GetComponent<Light>();

		emissionMat1 = transform.Find("flashlight_wTrigger/SGFlashlight/SG_Flashlight_Glass").GetComponent<Renderer>().material;
		emissionMat2 = transform.Find("flashlight_wTrigger/SGFlashlight/SG_Flashlight_Bulb").GetComponent<Renderer>().material;

		emissionMat1.SetColor("_EmissionColor", Color.black);
		emissionMat2.SetColor("_EmissionColor", Color.black);

		spotLight.enabled = false;
		pointLight.enabled = false;

		// Resolved once at start, so whichever controller is rightmost at that moment is used for
		// the rest of the scene.
		deviceIndex = SteamVR_Controller.GetDeviceIndex(SteamVR_Controller.DeviceRelation.Rightmost, Valve.VR.ETrackedDeviceClass.Controller); 

		anim = transform.Find("flashlight_wTrigger/triggerGroup").GetComponent<Animation>();

	}
	
	
	void Update () {

		if (flicker && flashlightOn){
			
			// Runs every frame, so a new Flicker call with a delay between 0.1 and 1 second is
			// queued each frame; FlashlightOff cancels every queued call.
			Invoke("Flicker", Random.Range(minFlickerSpeed,maxFlickerSpeed));
			
		}

		if (SteamVR_Controller.Input (deviceIndex).GetPressDown(SteamVR_Controller.ButtonMask.Trigger)) {
			if (flashlightOn) {
				FlashlightOff();
			}
			else {
					FlashlightOn();
			}
		}

		if (SteamVR_Controller.Input (deviceIndex).GetPressUp(SteamVR_Controller.ButtonMask.Trigger)) {

			// A speed of -1 plays the trigger animation backward, returning the trigger that the
			// press played forward.
			anim["FlashlightTriggerAnim"].speed = -1;
			anim.Play();
		}
	
	}

	private void Flicker() {
		if (spotLight.enabled) {spotLight.enabled = false;}
		else {spotLight.enabled = true;}
	}

	public void DisableFlashlight () {
		//turns off and disables use of flashlight
		FlashlightOff();
		flashlightEnabled = false;
	}

	public void EnableFlashlight () {
		FlashlightOn();
		flashlightEnabled = true;
	}

	public void FlashlightFlicker (bool set) {
		flicker = set;
	}

	public void FlashlightOn () {
		// When flashlightEnabled is false, only the click sound and the trigger animation run, and
		// the lights stay off.
		if (flashlightEnabled){
			emissionMat1.SetColor("_EmissionColor", new Color(0.65f, 0.65f, 0.51f));
			emissionMat2.SetColor("_EmissionColor", Color.white);

			spotLight.enabled = true;
			pointLight.enabled = true;
			flashlightOn = true;
		}
		spotLight.transform.GetComponent<AudioSource>().Play();

		anim["FlashlightTriggerAnim"].speed = 1;
		anim.Play();
	}

	public void FlashlightOff () {
		emissionMat1.SetColor("_EmissionColor", Color.black);
		emissionMat2.SetColor("_EmissionColor", Color.black);
				
		CancelInvoke("Flicker");
		spotLight.enabled = false;
		pointLight.enabled = false;
		spotLight.transform.GetComponent<AudioSource>().Play();

		anim["FlashlightTriggerAnim"].speed = 1;
		anim.Play();

		flashlightOn = false;

	}

	public int GetDeviceIndex () {
		return deviceIndex;
	}

}
