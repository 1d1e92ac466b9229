/*
 * Pulses the object's scale between its starting size and scale_factor times that size, taking one
 * second in real time for each direction.
 */
using UnityEngine;

public class ScaleAnimator : MonoBehaviour 
{
	Transform trans;
	Vector3 start_scale;
	public float scale_factor = 1.1f;

	void Start () 
	{
		trans = transform;
		start_scale = trans.localScale;
	}
	
	void Update () 
	{
		// PingPong over realtimeSinceStartup keeps the pulse going when timeScale is 0; at 1.5
		// seconds the blend is 0.5.
		Vector3 scale = Vector3.Lerp (start_scale, start_scale * scale_factor, Mathf.PingPong (Time.realtimeSinceStartup, 1f));
		trans.localScale = scale;
	}
}
