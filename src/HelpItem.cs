/*
 * Stores one help page's completion flag in secure prefs under "h" plus the enum's integer value.
 * GetCompleted treats only 1 as done.
 */
using UnityEngine;

[System.Serializable]
public class HelpItem {
	public HelpPage type;
	public GameObject go;
	public GameObject arrow_go;
	public bool is_repeatability;
	public bool is_completed;
	
	public void SetCompleted(){
		is_completed = true;
		Main.SET_SecurePlayersPrefs("h"+(int)type, 1);
	}
	public void GetCompleted(){
		int saved_value = Main.GET_SecurePlayersPrefs("h"+(int)type, 0);
		is_completed = saved_value==1;
	}
}
