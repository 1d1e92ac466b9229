/*
 * Drives a road enemy. When first seen it starts its animation and collider, and then on each
 * frame at timeScale 1 it is snapped by raycast onto the ground below and walked forward. Barrel
 * zombies stop near the car and throw a barrel, while tank zombies start a throw and then call
 * CarController.KillZombie on themselves; ZombieTankDeath handles the explosion and wheel damage.
 */
using UnityEngine;

public class Zombie : MonoBehaviour {

	public bool always_impulse;
	public int health = 1;
	public ZombieType type;
	/// <summary>
	/// Only layer 15 counts as ground for the raycast in SetPosition.
	/// </summary>
	LayerMask raycastLayers = (1<<15);
	public float speed = 0.3f;
	public float height = 0.05f;
	public float impulse = 2500f;

	public Animation anim;
	public Transform ztr;
	float timer;
	public GameObject barrel;
	public Transform barrel_trans;
	float start_time;
	bool starting_throw;
	bool already_throw;
	public GameObject go_OnVisible;
	public bool is_can_revive;
	public bool is_disable_normal_to_ground;
	RaycastHit rayInf1;
	Vector3 intNormal;
	Vector3 intNormal_ray;
	bool is_init;

	void OnDrawGizmos () {
		if (type == ZombieType.crawl)
			Gizmos.DrawCube (this.transform.position + Vector3.up*0.5f, Vector3.one + -Vector3.up*0.5f);
		else if (type == ZombieType.run) {
			Gizmos.DrawSphere(this.transform.position + Vector3.up*0.5f, 0.4f);
		}
	}

	void OnBecameVisible () {
		if (!is_init) {
			is_init = true;
			anim.enabled = true;
			// Starting the clip at a random time keeps zombies that are seen together out of step.
			anim[anim.clip.name].time = Random.Range (0, anim.clip.length);
			anim.Play();
			this.enabled = true;
			Collider collider = ztr.GetComponent<Collider>();
			if (collider != null) {
				collider.enabled = true;
			}
			if (Main.current_level != null) {
				if (Main.current_level.is_playable_with_ghost) {
					SetPosition (false);
				}
			}
			if (go_OnVisible) {
				go_OnVisible.SetActive (true);
			}
		}
	}

	void Update () {

		if (Time.timeScale == 1) {

			SetPosition (false);
			
			ztr.Translate (ztr.forward * speed * Time.deltaTime, Space.World);
			if (CarController.I != null && !CarController.is_gameover) {
				if (type == ZombieType.with_barrel) {
					// Throw distance scales with car speed: at 70 it is 15 units, and anything
					// under 7 (below about speed 33) is raised to 7.
					float dist = (CarController.I.CurrentSpeed / 70f) * 15;
					if (dist < 7)
						dist = 7;
					if (!starting_throw) {
						if (ztr.position.z - CarController.I.mytrans.position.z < dist) {
							starting_throw = true;
							speed = 0;
							anim.CrossFade ("barrel_throw");
							start_time = Time.time;
						}
					}
					// The barrel is released 0.4 s after the throw starts: it is unparented, given
					// a rigidbody and pushed toward -z, and the zombie walks on at speed 0.8.
					if (starting_throw && !already_throw && Time.time - start_time > 0.4f) {
						already_throw = true;
						barrel.GetComponent<Collider> ().enabled = true;
						barrel.GetComponent<Collider> ().isTrigger = true;
						barrel.transform.parent = null;
						barrel.AddComponent<Rigidbody> ();
						barrel.GetComponent<Rigidbody> ().interpolation = RigidbodyInterpolation.Interpolate;
						barrel.GetComponent<Rigidbody> ().mass = 20;
						barrel.GetComponent<Rigidbody> ().AddForce (-Vector3.forward * 300, ForceMode.Impulse);
						speed = 0.8f;
						anim.CrossFade ("walk", 0.7f);
					}
				}

				else if (type == ZombieType.tank) {
					int distance = 30;
					// For example, at speed 40 the distance is 24, so dist = 40 / 70 * 24 ≈ 13.7;
					// slow cars get the minimum of 5.
					if (CarController.I.CurrentSpeed > 50f){
						distance = 20;
					} else if (CarController.I.CurrentSpeed > 30f) {
						distance = 24;
					}

					float dist = (CarController.I.CurrentSpeed / 70f) * distance;
					if (dist < 5)
						dist = 5;
					if (!starting_throw) {
						if (ztr.position.z - CarController.I.mytrans.position.z < dist) {
							anim.CrossFade ("big_throw");
							starting_throw = true;
							start_time = Time.time;
						}
					}
					if (starting_throw && !already_throw && Time.time - start_time > 0.9f) {
						CarController.I.KillZombie (DamageType.Melee, ztr.gameObject);
					}
				}
			}
		}

		timer += Time.deltaTime;
	}

	public void ZombieTankDeath() {
		already_throw = true;
		CarController.I.ShowExplosion(ObjectPullType.Expl_Fast_Big, barrel_trans.position, Quaternion.identity);
		SoundScript.PlaySound(SoundScript.Explosion);
		float dist = ztr.position.z - CarController.I.mytrans.position.z;
		// The car loses its wheels only when the tank is within 5 units of it along z, ahead or
		// behind.
		if (dist < 5 && dist > -5) {
			CarController.I.DestroyWheels (is_can_revive);
		}
	}
	
	public void SetPosition (bool is_start_from_endless) {
		if (Physics.Raycast(ztr.position, -ztr.up, out rayInf1, 7f, raycastLayers))
		{
			ztr.position = rayInf1.point + ztr.up * height;
			if (type == ZombieType.crawl || type == ZombieType.run) {
				// Crawlers turn toward the ground normal slowly (rate 3) and runners almost at
				// once (rate 50); other types keep their orientation.
				intNormal = Vector3.Lerp(intNormal, -rayInf1.normal, Time.deltaTime * ((type == ZombieType.crawl) ? 3 : 50));
				ztr.up = -intNormal;
				ztr.forward = Vector3.Cross(ztr.right, intNormal);
			}
		} else if (!is_start_from_endless){
			ztr.name = "_!error_" + ztr.name;
			base.enabled = false;
		}
	}
}
