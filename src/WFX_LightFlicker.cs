/*
 * Turns the attached Light on and off in a coroutine, waiting about time seconds between switches.
 */
using UnityEngine;
using System.Collections;


[RequireComponent(typeof(Light))]
public class WFX_LightFlicker : MonoBehaviour {
	float timer;
	public float time = 0.05f;
	
	IEnumerator Flicker() {
		while(true) {
			GetComponent<Light>().enabled = !GetComponent<Light>().enabled;
			// The do-while always yields at least one frame, so a time of zero switches once per
			// frame.
			do {
				timer -= Time.deltaTime;
				yield return null;
			} while(timer > 0);
			timer = time;
		}
	}
	
	void Start () {
		timer = time;
		StartCoroutine("Flicker");
	}
}
