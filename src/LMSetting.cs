/*
 * Serializable data pairing a Renderer with an lm_index and an lm_offset.
 */
using UnityEngine;

[System.Serializable]
public class LMSetting {
	public Renderer ren;
	public int lm_index;
	public Vector4 lm_offset;
}
