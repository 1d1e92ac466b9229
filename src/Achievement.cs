/*
 * Tracks one achievement: whether it is done and how far along it is. The done flag is stored in
 * secure prefs under "a" plus the numeric id, and the running counter under the same key with "c"
 * appended. UpdateAchievement reads the stored flag first and otherwise checks the condition for
 * this type against levels, shop items and cars. When a condition is met, AchieveObtain stores the
 * flag, sends analytics and marks the entry active. SaveCount adds to the counter that GetCount
 * reads, and TranslateTM builds the localized text each time the object is enabled.
 */
using UnityEngine;

public class Achievement : MonoBehaviour 
{
	public AchivType id;
	public bool is_check_in_PlayerPrefs; // нужно ли будет проверять прогресс в PlayerPrefs для этой ачивки
	public int count; // колво чего-то (зомби, прыжков, выигранных гонок на рекорд, очков)
	public TextMesh additional_label_stat;

	public TextMesh title;
	public TextMesh desc;
	public Transform icon_trans;
	public Renderer circle_ren;

	public bool status;
	public static int total_completed;

	public string GPGSID = string.Empty; // id ачивки в GooglePlayGameServices (android)
	public string GCID = string.Empty; // id ачивки в GameCenter (ios)

	void OnEnable()
	{
		TranslateTM();
	}

	/// <summary>
	/// Updates the visual state only: the icon's local z becomes 0.2 when active and 0.1 when
	/// inactive, and the circle gets the matching material from Menu.I.
	/// </summary>
	void Status(bool is_active)
	{
		status = is_active;
		Vector3 v3 = icon_trans.localPosition;
		v3.z = !is_active ? 0.1f : 0.2f;
		icon_trans.localPosition = v3;

		if(circle_ren != null) circle_ren.material = (!is_active) ? Menu.I.ach_material_inactive : Menu.I.ach_material_active;
	}

	void AchieveObtain()
	{
		Main.SET_SecurePlayersPrefs(("a" + (int)this.id), 1);
		Main.AnalyticsAchComplete((int)this.id);
		Status(true);
	}

    public void UpdateAchievement()
    {
        // An achievement already stored as done only refreshes its counter label and is never
        // checked again, so it stays active from then on.
        if (Main.GET_SecurePlayersPrefs(("a" + (int)this.id), 0) == 1)
        {
            Status(true);

            if (this.is_check_in_PlayerPrefs)
            {
                int current_count = GetCount((int)this.id);
                if (this.additional_label_stat != null) this.additional_label_stat.text = current_count.ToString();
            }
            return;
        }
        
        switch (this.id)
        {
            case AchivType.ZOMBIES_KILL:
            case AchivType.FLIPS:
            case AchivType.BIRDS_KILL:
            case AchivType.WIN_GHOST:
            case AchivType.CRASH_CAR:
            case AchivType.RANDOM_RACES:
                // проверка всех этих видов ачивок идентична, поэтому для экономии строк кода - тут

                if (this.is_check_in_PlayerPrefs)
                {
                    int current_count = GetCount((int)this.id);
                    if (this.additional_label_stat != null) this.additional_label_stat.text = current_count.ToString();

                    // With count left at 0, nothing is obtained and Status is not called here, so
                    // status keeps whatever value it had before.
                    if (this.count != 0)
                    {
                        if (current_count >= this.count) AchieveObtain();
                        else Status(false);
                    }
                }
                break;

            case AchivType.FIRST_LVL: // первый выигранный уровень

                Level[] levels = Menu.I.levels;
                // Only the level with id 0 is checked; if no level has that id, Status is never
                // called.
                foreach (Level l in levels)
                    if (l.id == 0)
                    {
                        if (l.GetCurrentPoints() > 0) AchieveObtain();
                        else Status(false);
                    }
                break;

            case AchivType.ANY_LVL_3_STARS: // тре звезды на любом одном пройденном уровне, кроме рандом-уровней

                bool is_stars_3 = false;
                Level[] levels_list = Menu.I.levels;
                // One level is enough: the loop stops at the first non-random level that has
                // points and exactly 3 stars.
                foreach (Level l in levels_list)
                    if (!l.is_random_lvl && l.GetCurrentPoints() > 0 && l.GetCurrentStars() == 3)
                    {
                        is_stars_3 = true;
                        break;
                    }

                if (is_stars_3) AchieveObtain();
                else Status(false);
                break;

            case AchivType.ALL_LVLS: // прохождение всех уровней
            case AchivType.ALL_STARS: // все звезды на всех уровнях

                bool is_all_lvls = true;
                bool is_stars = true;

                Level[] levels_list2 = Menu.I.levels;
                // Only levels with ids 1 to 8 count. A level with 0 points clears both flags and
                // ends the loop. A level below 3 stars clears only the stars flag, so eight passed
                // levels with one at 2 stars give ALL_LVLS but not ALL_STARS.
                foreach (Level l in levels_list2)
                    if (l.id > 0 && l.id <= 8) // все дневные уровни
                    {
                        if (l.GetCurrentPoints() == 0)
                        {
                            is_all_lvls = false;
                            is_stars = false;
                            break;
                        }

                        if (l.GetCurrentStars() != 3) is_stars = false;
                    }

                if ((this.id == AchivType.ALL_LVLS && is_all_lvls) || (this.id == AchivType.ALL_STARS && is_stars)) AchieveObtain();
                else Status(false);
                break;

            case AchivType.GRAND_TOTAL_POINTS: // грандиозное кол-во очков
                if (Level.GrandTotalPoints() >= this.count) AchieveObtain();
                else Status(false);
                break;

            case AchivType.UPGRADE_ALL_CARS: // все улучшения (кроме декалей) на всех машинках

                // пробегаем по всем улучшениям
                bool is_upgrade_all_cars = true;
                ShopItem[] shop_items_all_cars = Menu.I.shop_items;
                // Tutorial cars are skipped. The break leaves only the car loop, but once the flag
                // is false nothing sets it back to true.
                foreach (ShopItem shi in shop_items_all_cars)
                    if (!shi.is_decal)
                        for (int car_id = 0; car_id < Main.I.cars.Length; car_id++)
                        {
                            Car ccar = Main.I.cars[car_id];
                            if (!ccar.is_tutorial_car && shi.CurrentLvl(car_id) < shi.MaxLvl()) // если улучшение не максимальное
                            {
                                // ачивка не активна
                                is_upgrade_all_cars = false;
                                break;
                            }
                        }

                if (is_upgrade_all_cars) AchieveObtain();
                else Status(false);

                break;

            case AchivType.DECAL_TUNING: // посмотреть на декаль хотя бы на одной из машин
                bool is_look_decal = false;

                ShopItem[] shop_items_look = Menu.I.shop_items;
                // A decal item at level 1 on any car is enough to obtain this achievement.
                foreach (ShopItem shi2 in shop_items_look)
                    if (shi2.is_decal)
                        for (int car_id = 0; car_id < Main.I.cars.Length; car_id++)
                            if (shi2.CurrentLvl(car_id) == 1)
                            {
                                is_look_decal = true;
                                break;
                            }

                if (is_look_decal) AchieveObtain();
                else Status(false);
                break;

            case AchivType.SURVIVE_DISTANCE: // в режиме выживания провезти указанную дистанцию

                Level[] levels_list4 = Menu.I.levels;
                // Each survive level's distance is compared with count in turn.
                foreach (Level l in levels_list4)
                    if (l.is_survive)
                        if (l.GetDistance() >= this.count) AchieveObtain();
                        else Status(false);
                break;
        }
    }

	public static void SaveCount(int ach_id, int additional_value)
	{
		// A zero increment writes nothing. Otherwise the new value is added to the current
		// counter, so a stored 5 plus 3 becomes 7.
		if(additional_value != 0)
		{
			// считываем текущее значение, чтоб прибавить к нему
			int cur_ach_count = Achievement.GetCount(ach_id);
			Main.SET_SecurePlayersPrefs(("a" + ach_id + "c"), cur_ach_count + additional_value);
		}
	}

	public static int GetCount(int ach_id)
	{
		int count = 0;
		// Three types compute their count from live data instead of the stored counter.
		// SURVIVE_DISTANCE uses the distance of the last survive level in the list.
		// GRAND_TOTAL_POINTS uses the total points of all levels. ALL_STARS sums the stars of
		// levels 1 to 8.
		if(ach_id == (int)AchivType.SURVIVE_DISTANCE)
		{
			// дистанция в режиме выживания
			Level[] levels_list = Menu.I.levels;
			foreach(Level l in levels_list) if(l.is_survive) count = l.GetDistance();
		}
		else if(ach_id == (int)AchivType.GRAND_TOTAL_POINTS)
		{
			// очки всех уровней
			count = Level.GrandTotalPoints();
		}
		else if(ach_id == (int)AchivType.ALL_STARS)
		{
			// все звезды всех уровней
			Level[] levels_list = Menu.I.levels;
			foreach (Level l in levels_list) if (l.id > 0 && l.id <= 8) count += l.GetCurrentStars(); // все дневные уровни
		}
		else
		{
			count = Main.GET_SecurePlayersPrefs(("a" + ach_id + "c"), 0);
		}

		return(count);
	}

	public void TranslateTM()
	{
		if(Translate.I != null)
		{
			if(this.title != null) this.title.text = Translate.I.DoTranslate("ACH_" + id.ToString());
			if(this.desc != null)
			{
				string desc_text = string.Empty;
				desc_text = Translate.I.DoTranslate("ACH_" + id.ToString() + "_DESC");
				int cur_count = Achievement.GetCount((int)id);
				// Progress is clamped to the range 0–1 and blends red toward the menu's green, so
				// 30 of 100 gives a color 30% of the way to green.
				float ratio = Mathf.Clamp((float)cur_count / (float)count, 0, 1);
				Color col      =  Color.Lerp(Color.red, Menu.I.green_color_achievement, ratio);
				string hex_col = Main.ColorToHex(col);

				// Only counted achievements put the target into the "[x]" placeholder and add a
				// colored "current/target" line below the text.
				if(this.count != 0)
				{
					desc_text = desc_text.Replace("[x]", count.ToString());
					desc_text = desc_text + "\n" + "<color=#" + hex_col + ">" + cur_count + "</color>/" + count;
				}

				Main.SetText(this.desc, desc_text, 4.0f);
			}
		}
	}
}
