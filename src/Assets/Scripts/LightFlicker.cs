/*
 * Toggles the attached light at random delays. Update queues another toggle every frame, so
 * StopFlicker cancels all queued toggles and disables the component.
 */
using UnityEngine;

public class LightFlicker : MonoBehaviour {
	
	private Light light;
	private float minFlickerSpeed = 0.1f;
	private float maxFlickerSpeed = 1f;
	
	void Start () {
		light = GetComponent<Light>();
	}
	
	void Update () {
		Invoke("Flicker", Random.Range(minFlickerSpeed, maxFlickerSpeed));
	}
	
	private void Flicker() {
		if (light.enabled) {	
			light.enabled = false;
		}
		else {
			light.enabled = true;
		}
	}

	public void StopFlicker () {

		CancelInvoke();
		enabled = false;

	}
}
