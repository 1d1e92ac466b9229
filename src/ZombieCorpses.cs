using UnityEngine;

public class ZombieCorpses : MonoBehaviour {

	public Collider[] colliders;

	/// <summary>
	/// Turns on all the listed colliders whenever the corpse becomes visible to a camera.
	/// </summary>
	void OnBecameVisible () {
		foreach(Collider col in colliders) {
			col.enabled = true;
		}
	}
	
}
