using UnityEngine;

/// <summary>
/// Holds the health bar, its label and a timer with a 60 second timeout.
/// </summary>
public class HPManager : MonoBehaviour {
	bool is_need_refresh_hp;
	public Transform hp_block;
	public TextMesh hp_timer_label;
	public Transform car_hp_progress;
	public TextMesh car_hp_value;
	int hp_timer;
	float hp_timer_last_update;
	int hp_timeout = 60;
	float hp_perc_for_add = 0.01f;
	// Use this for initialization
	void Awake () {
		
	}
	// Use this for initialization
	void Start () {
	}
}
