/*
 * Explosion only turns on the assigned expl object.
 */
using UnityEngine;

public class BusDestroy : MonoBehaviour {

	public GameObject expl;

	public void Explosion() {
		expl.SetActive(true);
	}
}
