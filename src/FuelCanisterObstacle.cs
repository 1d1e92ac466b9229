/*
 * When a layer-15 object hits it before the finish, it shows an explosion, plays a sound and
 * destroys the canister.
 */
using UnityEngine;

public class FuelCanisterObstacle : MonoBehaviour {
	void OnCollisionEnter(Collision collision){
		if (!CarController.is_finished && collision.gameObject.layer==15) {
			CarController.I.ShowExplosion(ObjectPullType.Expl_Fast_Big, transform.position, Quaternion.Euler(0,-50,0));
			SoundScript.PlaySound(SoundScript.Explosion);
			Destroy(gameObject);
		}
	}
}
