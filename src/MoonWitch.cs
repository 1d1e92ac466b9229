/*
 * Flies a sprite across the view repeatedly. After a random wait it moves from one spawn point
 * toward the other, then restarts with a new side and a new wait.
 */
using UnityEngine;

public class MoonWitch : MonoBehaviour {
    private int dir;
    private int start_time = 999;
    private Vector3 spawn_pos_right = new Vector3(-0.43f, 0.97f, 0.5f);
    private Vector3 spawn_pos_left = new Vector3(0.055f, 1.13f, 0.5f);
    private float timer;
    private Transform trans;

    void Start() {
        trans = transform;
        StartWitch();
    }

    void StartWitch() {
        Vector3 temp = trans.localScale;

        timer = 0;
        // Integer Random.Range excludes the top, so the wait is 3 to 6 seconds. The side is a
        // 50/50 pick, and the x scale sign flips to match it.
        start_time = Random.Range(3, 7);
        int pos = Random.Range(0, 100);
        if (pos < 50) {
            dir = -1;
            temp.x = Mathf.Abs(temp.x);
            trans.localPosition = spawn_pos_right;
        } else {
            dir = 1;
            temp.x = -Mathf.Abs(temp.x);
            trans.localPosition = spawn_pos_left;
        }

        trans.localScale = temp;
   }

    void Update() {
        if (timer > start_time) {
            // Movement runs at 7 units per second along the right axis times dir and continues
            // until local x passes the opposite spawn x.
            if ((dir == -1 && trans.localPosition.x < spawn_pos_left.x) ||
                (dir == 1 && trans.localPosition.x > spawn_pos_right.x)) {
                trans.Translate(trans.right * 7f * dir * Time.deltaTime, Space.World);
            } else {
                StartWitch();
            }
        }
        timer += Time.deltaTime;
    }
}
