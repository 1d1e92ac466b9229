/*
 * Bobs the object vertically around its starting height at a random speed between 1.5 and 2.5 per
 * object, and drifts it along world -Z at 0.5 units per second. ResetPosition restores the
 * starting local position.
 */
using UnityEngine;

public class FloatingObject : MonoBehaviour {

	Transform trans;
	Vector3 start_trans;
	Vector3 start_trans_local;
	float random_speed;
	// Use this for initialization
	void Start () {
		trans = transform;
		start_trans = trans.position;
		start_trans_local = transform.localPosition;
		random_speed = Random.Range(1.5f,2.5f);
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 new_pos = trans.position;
		new_pos.y = start_trans.y+Mathf.Sin(Time.time*random_speed)*0.1f;
		trans.position = new_pos;
		trans.Translate(Vector3.forward*-0.5f*Time.deltaTime, Space.World);
	}

	public void ResetPosition(){
		trans.localPosition = start_trans_local;
	}
}
