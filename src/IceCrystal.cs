/*
 * StartDestroy removes the colliders and rigidbodies and detaches and shows the smoke. FixedUpdate
 * then shrinks and spins each part for one second, sinks the crystal and destroys it after three
 * seconds.
 */
using UnityEngine;

public class IceCrystal : MonoBehaviour {
	public Transform[] parts;
	public float[] angles;
	public GameObject smoke;
	public static Transform last_crystal;
	
	float timer;
	float start_scale;
	Transform trans;
	Collider col;		
	public void StartDestroy(){
		timer = Time.time;
		col = GetComponent<Collider>();
		if(col!=null){
			Destroy(col);
		}
		
		trans = transform;
		if(parts.Length>0){
			start_scale = parts[0].localScale.x;
		}
		if(smoke){
			smoke.SetActive(true);
			// Unparenting keeps the smoke alive when the crystal is destroyed.
			smoke.transform.parent = null;	
		}
		for(int i=0; i<parts.Length; i++){
			Collider tmp_col = parts[i].GetComponent<Collider>();
			Rigidbody tmp_body = parts[i].GetComponent<Rigidbody>();			
			if(tmp_col){
				Destroy(tmp_col);
			}
			if(tmp_body){
				Destroy(tmp_body);
			}
		}
		
	}

	void FixedUpdate(){
		if(Time.time-timer<1){
			for(int i=0; i<parts.Length; i++){
				if(parts[i]!=null){
					// The factor 2*elapsed reaches 1 at half a second, so each part holds at
					// start_scale/1.5 afterwards.
					float new_scale = Mathf.Lerp(start_scale, start_scale/1.5f, 2*(Time.time-timer));
					parts[i].localScale = new Vector3(new_scale, new_scale, new_scale);
					// Each part uses the angle at the same index, so angles must have an entry for
					// every part.
					parts[i].Rotate(parts[i].up, angles[i]*50*Time.deltaTime, Space.World);
				}
			}
		}
		if(trans!=null){
			trans.Translate(-trans.up*Time.deltaTime);
		}
		if(Time.time-timer>3){
			Destroy(gameObject);
		}
	}
}
