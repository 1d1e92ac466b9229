/*
 * Plays a timed lift-off sequence keyed to `timer`. After 0.5 s the bottom door rotates while its
 * x angle is between 260 and 310. After 1 s the side doors swing within their angle windows, the
 * propellers spin up and the sound rises in pitch, then fades from 4 s. After 2 s below height 35,
 * it parents the car once and climbs.
 */
using UnityEngine;

public class Helicopter : MonoBehaviour {
	Transform trans;
	AudioSource my_audio;
	float start_volume;
	public Transform door_bottom;
	public Transform door_right;
	public Transform door_left;
	float timer;
	public Transform propeller_big;
	public Transform propeller_small;
	public ParticleEmitter dust;
	bool is_parented;
	// Use this for initialization
	void Start () {
		trans = transform;
		my_audio = GetComponent<AudioSource>();
		if(my_audio!=null){
			start_volume = my_audio.volume;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(timer>0.5f){
			if(door_bottom.eulerAngles.x<310){
				if(door_bottom.eulerAngles.x>260){
					door_bottom.Rotate(trans.right*60*Time.deltaTime);
				}
			}
		}
		// Propeller speed ramps from 0 to 1000 over the first 4 s; at timer 2 it is 500.
		float cur_speed = Mathf.Lerp(0, 1000, timer/4);
		
		if(timer>1){
			
			if(door_right.eulerAngles.z>330 || door_right.eulerAngles.z<49){
				door_right.Rotate(trans.forward*-40*Time.deltaTime);
			}	
			
			if(door_left.eulerAngles.z>311 || door_left.eulerAngles.z<30){
				door_left.Rotate(trans.forward*40*Time.deltaTime);
			}	
			
			if(timer>1){
				if(propeller_big!=null){
					propeller_big.Rotate(Vector3.forward*-cur_speed*Time.deltaTime, Space.Self);
				}
				
				if(propeller_small!=null){
					propeller_small.Rotate(trans.right*cur_speed/2*Time.deltaTime);
				}

				if(Main.isSound && my_audio!=null){
					if(!my_audio.isPlaying){
						my_audio.Play();
					}
					// Pitch goes from 0.8 to 1.2 between 1 and 4 s, and volume fades to 0 between
					// 4 and 7 s.
					my_audio.pitch = Mathf.Lerp(0.8f, 1.2f, (timer-1)/3);
					if(timer>4){
						my_audio.volume = Mathf.Lerp(start_volume, 0, (timer-4)/3);
					}
				}				
				
				if(dust!=null){
					dust.gameObject.SetActive(true);
				}
			}
		}
		// The climb stops once height reaches 35.
		if(trans.position.y<35){
			float delay = 2;
			if(timer>delay){
				if(!is_parented){
					is_parented = true;
					if(CarController.I!=null){
						// Parenting makes the car move with the helicopter; is_parented limits
						// this to once.
						CarController.I.mytrans.SetParent(trans);
					}
				}
				trans.Translate(Vector3.up*Mathf.Lerp(0, 20, (timer-delay)/10)*Time.deltaTime);        
		 		trans.Translate(Vector3.forward*Mathf.Lerp(0, -3, (timer-delay)/4)*Time.deltaTime);			  
				trans.Rotate(trans.right*Mathf.Lerp(2, 5, timer-delay)*Time.deltaTime);
			}
		}
		
		if(timer>4.5f && dust!=null && dust.emit){
			dust.emit = false;
		}
		// timer grows at the end of Update, so the first frame sees 0.
		timer+=Time.deltaTime;
	}
	
	void FixedUpdate(){
	}
}
