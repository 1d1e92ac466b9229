/*
 * Scatters the pieces of a killed zombie. On enable it pushes the rigidbodies out from a point
 * near the object and can fling some toward the car camera. It destroys the object after
 * timeToDestruct seconds, or as soon as it leaves view.
 */
using UnityEngine;

public class ZombieParts : MonoBehaviour
{
	float curTime;
	
	public float timeToDestruct = 4;
	
	public Rigidbody[] rigs;
	public Rigidbody[] rigs_for_camera;
	public int force_min = 30;
	public int force_max = 250;
	public Vector3 expl_pos =  new Vector3(0,0.9f,-0.7f);
	public bool isExplosionOnStart = true;
	public bool isExplosionToCamera;
	public bool isExplosionBoss;
	public bool isSleepOnStart;
	public bool isTimerDestroy = true;

    void OnEnable()
    {
		if (rigs.Length > 0) {

			// Turns the offset into a world point, using only its y and z, and saves it for
			// Explosion to reuse.
			expl_pos = transform.position + Vector3.up*expl_pos.y + Vector3.forward*expl_pos.z;


			foreach (Rigidbody rig in rigs) {
				if (isSleepOnStart) {
					rig.Sleep();
				}
				if (isExplosionOnStart) {
					rig.AddExplosionForce(Random.Range (force_min,force_max), expl_pos, 100);
				}
			}
			if (isExplosionToCamera && !CarController.is_gameover) {
				foreach (Rigidbody rig in rigs_for_camera) {
					float koef_force = 0.9f;
					int delta_pos_z = 0;
					// Faster cars aim the pieces further ahead of the camera and throw them
					// harder: above 60 it is 15 units ahead at a factor of up to 1.1, above 45 it
					// is 10 units at 1.0, and above 15 it is 5 units at 0.9. Bosses always use
					// 0.5.
					if (CarController.I.CurrentSpeed > 60) {
						delta_pos_z = 15;
						koef_force = 1.1f;
					}
					else if (CarController.I.CurrentSpeed > 45) {
						delta_pos_z = 10;
						koef_force = 1.0f;
					}
					else if (CarController.I.CurrentSpeed > 15) {
						delta_pos_z = 5;
					}
					if (isExplosionBoss) {
						koef_force = 0.5f;
					}
					rig.AddForce((CarController.I.camtrans.position + Vector3.forward*delta_pos_z + Vector3.up*2 - expl_pos) * Random.Range(koef_force / 2, koef_force),ForceMode.Impulse);
				}
			}

		}
    }
	public void Explosion() {
		foreach (Rigidbody rig in rigs) {
			rig.AddExplosionForce(Random.Range (force_min,force_max), expl_pos, 100);
		}
	}

    private void LateUpdate()
    {
		if (isTimerDestroy) {
			curTime += Time.deltaTime;
			
			if (curTime > timeToDestruct) {
				Destroy (gameObject);
			}
		}
    }

	void OnBecameInvisible () {
		Destroy (this.gameObject);
	}
}
