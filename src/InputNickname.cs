/*
 * Each enable fills the field with the player's name and locks it. After 0.3 s, Update unlocks it
 * only if the player's id is nonzero. IsEndEdit sets a flag that OnEnable clears.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputNickname : MonoBehaviour {
	public InputField input;
	public bool is_end_edit;
	float enable_time;
	// Use this for initialization
	void OnEnable () {
		enable_time = Time.time;
		is_end_edit = false;
		input.text = BridgePHP.player.name;
		input.interactable = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!input.interactable){
			if(enable_time!=0 && Time.time-enable_time>0.3f){
				input.interactable = BridgePHP.player.id != 0;
			}
		}
	}
	
	public void IsEndEdit(){
		is_end_edit = true;
	}
}
