/*
 * Flashes the light to a given intensity with its sound on LightningClap, then eases it back
 * toward zero every frame.
 */
using UnityEngine;

public class Lightning : MonoBehaviour {

	private Light flash;

	private float fadeSpeed = 3;

	void Start () {
		flash = GetComponent<Light>();
		flash.intensity = 0;
	}

	void Update () {
		//the flash fades back to dark
		flash.intensity = Mathf.Lerp(flash.intensity, 0, fadeSpeed * Time.deltaTime);
	}

	public void LightningClap (float intensity) {
		flash.intensity = intensity;
		GetComponent<AudioSource>().Play();
	}
}
