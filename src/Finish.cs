/*
 * Marks a level finish of a given FinishType and drives up to two Animators plus an optional
 * object.
 */
using UnityEngine;

public enum FinishType{
	Gates,
	Tank,
	tutorial,
	tunnel,
	bunker_standart,
	forest_camp,
	air_balloon,
	plane_an_72,
	tank,
	barge,
	mi6,
	space_rocket,
	forest_water,
	transport_mode
}

public class Finish : MonoBehaviour {
	public FinishType type;
	public Animator anim_1;
	public Animator anim_2;
	public GameObject obj_for_activate;
	
	public void OpenDoors(){
		// OpenDoors enables both animators before firing Open, but CloseDoors does not enable
		// them. Both do nothing unless both animators are set.
		if(anim_1!=null && anim_2!=null){
			anim_1.enabled = true;
			anim_2.enabled = true;
			anim_1.SetTrigger("Open");
			anim_2.SetTrigger("Open");
		}
	}	
	public void CloseDoors(){
		if(anim_1!=null && anim_2!=null){
			anim_1.SetTrigger("Close");
			anim_2.SetTrigger("Close");		
		}
	}		
	
	/// <summary>
	/// Only anim_1 is needed here, and the object activation with its explosion sound runs
	/// independently, so either half works without the other.
	/// </summary>
	public void TankFire(){
		if(anim_1!=null){
			anim_1.enabled = true;
			anim_1.SetTrigger("StartFire");		
		}
		if(obj_for_activate){
			obj_for_activate.SetActive(true);
			SoundScript.PlaySound(SoundScript.Explosion);
		}
	}		
}
