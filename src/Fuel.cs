/*
 * Manages regenerating fuel. The count and the bonus capacity live in Main's secure prefs, and the
 * start of the current refill cycle is saved as a date string under fuel_time. Each fuel_timeout
 * (600) seconds since that start yields one unit until fuel_max (12 plus the bonus) is reached.
 * CheckFuelForRefresh turns elapsed wall-clock time into fuel, Update counts the running cycle
 * down once per second, and spending fuel starts a cycle and may schedule a notification. When
 * is_unlimit is set, fuel reads as 999 and the panel is hidden.
 */
using UnityEngine;

public class Fuel : MonoBehaviour {
	#region const
	const int fuel_max_const = 12;
	#endregion


	public static Fuel I;
	bool is_init;
	/// <summary>
	/// Awake only sets this to false, for the listed platforms.
	/// </summary>
	public static bool is_unlimit;

	public GameObject fuel_panel;
	public TextMesh fuel_timer_label; 
	
	public CoinsGUI fuel_count_label; 
	public CoinsGUI fuel_decrease_label; 	
	public Transform fuel_progress_bar;
		
	public static int fuel_max;

	/// <summary>
	/// Seconds into the current refill cycle; fuel_timeout or more means no cycle is running.
	/// </summary>
	int fuel_timer;
	float fuel_timer_last_update;
	float fuel_progress_bar_scale_x = 230f;

	int fuel_timeout = 600;
	// --------
	void Awake(){
		I = this;				
		if(
			BridgePHP.sn == SN_PLATFORM.PREMIUM ||
			BridgePHP.sn == SN_PLATFORM.UNDERGROUND ||
			BridgePHP.sn == SN_PLATFORM.PREMIUM_NO_WWW ||
			BridgePHP.sn == SN_PLATFORM.WEBGL_KONG ||
			BridgePHP.sn == SN_PLATFORM.WEBGL_PORTALS ||
			BridgePHP.sn == SN_PLATFORM.PC_INTEL ||
			BridgePHP.sn == SN_PLATFORM.PC_GAMETOP ||
			BridgePHP.sn == SN_PLATFORM.PC_STEAM
		){
			is_unlimit = false;
		}		
	}
	// Use this for initialization
	void Start () {
		FuelInit();
	}
	
	void OnEnable(){
		FuelUpdate();
	}	
	/// <summary>
	/// is_init makes FuelUpdate do nothing until fuel_max is computed; OnEnable runs before Start,
	/// so its first call is skipped.
	/// </summary>
	public void FuelInit(){
		is_init = true;
		if(is_unlimit){
			FuelDisable();
		} else {
			AdditionalMaxFuelUpdate();		
			FuelUpdate();	
		}
	}
	public void FuelUpdate(){
		if(is_init){
			CheckFuelForRefresh();
			UpdateFuelValueGUI();	
		}
	}
			
	void AdditionalMaxFuelUpdate(){
		fuel_max = fuel_max_const + GetAdditionalMaxFuel();
	}		
	
	public static int GetGlobalFuel(){
		if(is_unlimit){
			return 999;
		}
		
		// Defaults to fuel_max, so a player with no saved value starts full.
		return Main.GET_SecurePlayersPrefs("gf", fuel_max);
	}		
	public void SetGlobalFuel( int value ){
		Main.SET_SecurePlayersPrefs("gf", value);	
	}	
	
	
	public int GetAdditionalMaxFuel(){
		return Main.GET_SecurePlayersPrefs("amf", 0);
	}		

	public void IncreaseAdditionalMaxFuel(int value){
		Main.SET_SecurePlayersPrefs("amf", GetAdditionalMaxFuel()+value);	
		
		AdditionalMaxFuelUpdate();
	}		
	
		
	/// <summary>
	/// Only starts when no cycle runs (0 or at least fuel_timeout). It backdates fuel_time by
	/// start_value, so elapsed-time math counts the part already passed; 150 leaves 7:30 on the
	/// label.
	/// </summary>
	void StartTimer(int start_value){
		if(fuel_timer==0 || fuel_timer>=fuel_timeout){
			Main.DebugLog("StartTimer: "+fuel_timer);
			fuel_timer = start_value;
			Main.SET_NormalPlayersPrefsString("fuel_time",System.DateTime.Now.AddSeconds(-start_value).ToString());	
		} else{
			Main.DebugLog("StartTimer not start: "+fuel_timer);
		}
	
	}		
	void StopTimer(){
		Main.DebugLog("Stop Timer");
		// Reaching fuel_timeout halts Update's countdown.
		fuel_timer = fuel_timeout;
		fuel_timer_label.text = string.Empty;
	}
	void Update () {
		if(fuel_timer<fuel_timeout){
			if(Time.time-fuel_timer_last_update>=1){
				fuel_timer_last_update = Time.time;
				fuel_timer++;
				if(fuel_timer_label!=null){
					// For example, fuel_timer 135 leaves 465 seconds and shows "7:45".
					fuel_timer_label.text = string.Format("{0}:{1:00}", (fuel_timeout-fuel_timer)/60, (fuel_timeout-fuel_timer)%60);
				}
				if(fuel_timer>=fuel_timeout){
					StopTimer();	
					// Re-checks so the finished cycle adds a unit and the next cycle starts if
					// still below max.
					CheckFuelForRefresh();
				}
			}
		}
	}
	
	public void CheckFuelForRefresh(){
		int global_fuel = GetGlobalFuel();
		Main.DebugLog("CheckFuelForRefresh. global_fuel: "+global_fuel);
		if(global_fuel<fuel_max){
			Main.DebugLog("fuel_time: "+Main.GET_NormalPlayersPrefsString("fuel_time", System.DateTime.Now.ToString()));
			// A missing key defaults to now, giving zero elapsed seconds.
			System.DateTime saved_time = System.DateTime.Parse(Main.GET_NormalPlayersPrefsString("fuel_time",System.DateTime.Now.ToString()));
			int total_seconds = (int)(System.DateTime.Now-saved_time).TotalSeconds;
			// fuel_timer is set before StartTimer, so StartTimer restarts only if at least one
			// full cycle (or exactly zero seconds) passed; otherwise the cycle keeps counting from
			// here.
			fuel_timer = total_seconds;
			// Example: 1500 seconds give 2 units and 300 seconds into the next cycle, showing
			// 5:00.
			int add_value = total_seconds/fuel_timeout;
			Main.DebugLog("total_seconds: "+total_seconds + ", fuel_add: "+add_value);
			
			int new_fuel_timer = total_seconds%fuel_timeout;
			// A saved time in the future gives a negative remainder, clamped to 0.
			if(new_fuel_timer<0) new_fuel_timer = 0;			
			if(global_fuel+add_value<fuel_max){
				StartTimer(new_fuel_timer);
			}
			if(add_value>0){
				IncreaseFuel(add_value);		
			}	
			
			PlayerPrefs.Save();
		} else{
			StopTimer();			
		}
	}

	public void IncreaseFuel(int value){
		int glob_fuel = GetGlobalFuel();
		
		Main.DebugLog("Increase Fuel: "+value);		
		int new_fuel_value = glob_fuel+value;
		SetGlobalFuel(new_fuel_value);
		//gui label animate from end
		
		if (fuel_count_label!=null){
			fuel_count_label.Anim();	
		}
		
		if(new_fuel_value>=fuel_max){
			StopTimer();
		}
		
		UpdateFuelValueGUI(new_fuel_value);
		
		// Refreshes the garage when fuel rises from zero while the garage window is shown.
		if(glob_fuel==0 && WindowGUI.current == Menu.I.w_garage){
			Menu.I.RefreshGarage();
		}
	}
	
	public void DecreaseGlobalFuel(){
		if(!is_unlimit){
			int global_fuel = GetGlobalFuel();
			int new_fuel = global_fuel - 1;		
			SetGlobalFuel(new_fuel);
			//gui label animate from start
			
			if (fuel_decrease_label!=null) {
				fuel_decrease_label.Anim(1);
			}
			
			
			
			if(new_fuel<fuel_max){
				// If a cycle is already running, StartTimer keeps its progress.
				StartTimer(0);
			}		
			if(MyNotifications.is_active==1){
				// Seconds after the saved start until fuel is full. For example, max 12 and new 10
				// gives 1200.
				double time_interval = fuel_timeout*(fuel_max-new_fuel);
				System.DateTime time_full_refresh =  System.DateTime.Parse(PlayerPrefs.GetString("fuel_time",System.DateTime.Now.ToString()));
				time_full_refresh = time_full_refresh.AddSeconds(time_interval);
				Main.DebugLog("time_full_refresh: "+time_interval+", Notifications in: "+time_full_refresh);
				// Schedules a local notification for when fuel becomes full.
				MyNotifications.PushLocalStart(time_full_refresh, Translate.I.DoTranslate("FUEL_REFRESHED"), "fuel", 3);		
			}			
			UpdateFuelValueGUI(new_fuel);
		}
	}	
	
	
	/// <summary>
	/// -1 means read the stored value.
	/// </summary>
	public void UpdateFuelValueGUI(int current_value = -1){
		if(current_value==-1){
			current_value = GetGlobalFuel();
		}
		if(fuel_count_label!=null){
			fuel_count_label.tm.text = current_value+"/"+fuel_max;
		}
		
		if(fuel_progress_bar!=null){
			Vector3 tmp_scale = fuel_progress_bar.localScale;
			// Above max, the bar is capped at full width; otherwise 6 of 12 gives 115.
			if(current_value>fuel_max){
				tmp_scale.x = fuel_progress_bar_scale_x;
			} else{
				tmp_scale.x = fuel_progress_bar_scale_x*((float)current_value/fuel_max);
			}
			fuel_progress_bar.localScale = tmp_scale;
		}
	}
	
	
	public void FuelDisable(){
		fuel_panel.SetActive(false);
	}
}
