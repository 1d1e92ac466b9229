/*
 * Serializable record of a collider, transform and tap flag; SetScale copies the transform's
 * current local scale into start_scale when a transform is assigned.
 */
using UnityEngine;

[System.Serializable]
public class Button {

	public Collider   col;
	public Transform  trans;
	public Vector3    start_scale;
	public bool       is_tap;

	public void SetScale() {
		if (trans != null) {
			start_scale = trans.localScale;
		}
	}
}
