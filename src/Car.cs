/*
 * Describes a purchasable car and persists per-car state (ownership, decal, HP, last selected and
 * bought car) through Main's secure prefs, keyed by "c" plus the car index. In the static helpers
 * a car_id of -1 means Main.current_car_id.
 */
using UnityEngine;

[System.Serializable]
public class Car
{
    public string name;
    public GameObject prefab;
    public int price;
    public int random_lvl_max_parts = 20;
    public float upgrades_koef;
    public static Car Current
    {
        get
        {
            return Main.I.cars[Main.current_car_id];
        }
    }
#region SAVE load
	/// <summary>
	/// Available means a tutorial car, a stored purchase flag other than 0, or everything unlocked
	/// through Menu; an unsaved flag reads as 0.
	/// </summary>
	public static bool CurrentAvailable(int car_id=-1){
        if(car_id == -1)
            car_id = Main.current_car_id;

        if (!Main.I.cars[car_id].is_tutorial_car && Main.GET_SecurePlayersPrefs("c" + car_id, 0)==0 && !Menu.is_all_avaiable)
        {
            return false;
        }
		return true;
	}
	public static void BuyCar(int car_id=-1){
        if(car_id == -1)
            car_id = Main.current_car_id;
        Main.SET_SecurePlayersPrefs("c" + car_id, 1);
        // Keeps the cached flag in step with the stored flag.
        Main.I.cars[car_id].is_car_available_cached = true;
	}
	public static int GetCurrentDecal(int car_id = -1)
	{
		if (car_id == -1)
			car_id = Main.current_car_id;
		// Returns -1 when no decal has been saved.
		return Main.GET_SecurePlayersPrefs("c" + car_id+"sd",-1);
	}
		
	public static void SaveDecal(int decal_id){
		Main.SET_SecurePlayersPrefs("c"+Main.current_car_id+"sd",decal_id);
	}
    public static int min_hp = 20;
    public static int middle_hp = 40;
    public static int GetHP(int car_id = -1)
    {
        if (car_id == -1)
            car_id = Main.current_car_id;
        if(Main.current_car_id == 8)
        {
            return min_hp;
        }

        // Reads as 100 when no HP has been saved.
        return Main.GET_SecurePlayersPrefs("c" + car_id + "hp", 100);
    }
    public int default_hp = 3000;
    public int last_hp;
    public static void SetHP(int value, int car_id = -1)
    {
        if (Main.current_car_id != 8)
        {
            if (car_id == -1)
                car_id = Main.current_car_id;

            // Keeps the previously stored HP before overwriting it.
            Main.I.cars[car_id].last_hp = GetHP(car_id);

            // For example, 150 is saved as 100 and 5 as min_hp, 20.
            Main.SET_SecurePlayersPrefs("c" + car_id + "hp", Mathf.Clamp(value, min_hp, 100));
        }
    }
    public static int GetLastCarID()
    {
        return Main.GET_SecurePlayersPrefs("car_last_id", 0);
    }
    public static void SetLastCarID(int car_id)
    {
        // Locked cars are never saved as the last one.
        if (CurrentAvailable(car_id))
        {
            Main.SET_SecurePlayersPrefs("car_last_id", car_id);
        }
    }
    public static int GetLastCarBoughtID()
    {
        // -1 means no purchase has been recorded.
        return Main.GET_SecurePlayersPrefs("car_last_bought_id", -1);
    }
    public static void SetLastCarBoughtID()
    {
        Main.SET_SecurePlayersPrefs("car_last_bought_id", Main.current_car_id);
    }
    public bool is_tutorial_car;
    public bool is_car_available_cached;
    public RazlomDifficulty random_razlom_difficulty;
    #endregion

}
