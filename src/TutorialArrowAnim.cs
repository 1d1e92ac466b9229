/*
 * Swings an arrow back and forth near its start position relative to its parent, using real time
 * so it keeps moving while timeScale is zero.
 */
using UnityEngine;

public class TutorialArrowAnim : MonoBehaviour {

	private Transform trans_root;
	private Transform trans;
	private Vector3 start_local_pos;
	private float timer;
	private float delta_move = 0.7f;

	void Awake () {
		trans = transform;
		trans_root = trans.parent;
		start_local_pos = trans.localPosition;
	}
	
	void OnEnable () {
		timer = Time.realtimeSinceStartup;
		SetPos();
	}

	void Update () {
		SetPos();
	}

	void SetPos () {
		if (trans != null) {
			Vector3 end_pos = trans_root.TransformPoint(start_local_pos);
			// PingPong over 0 to 0.7 at 1.2x speed moves the arrow up to 0.7 units toward -right
			// and back, each leg taking about 0.58 seconds.
			end_pos += trans.right * -Mathf.PingPong((Time.realtimeSinceStartup - timer) * 1.2f, delta_move);
			trans.position = end_pos;
		}
	}
}
