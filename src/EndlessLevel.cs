/*
 * Lays a road of prefab parts end to end along z, 140 units apart, and fills each part with pits,
 * buses, barrels, checkpoints and zombies. For a normal level, Start chooses the setting, builds
 * every part through the recursive Generate and then disables itself. In endless mode, Update adds
 * three parts whenever the car passes the newest one. Every random choice goes through MyRandom,
 * which either draws and records values in random_values or replays a saved list, so SavePath's
 * JSON array can rebuild the same level. Replay holds only while the calls happen in the same
 * order under the same conditions.
 */
using JsonFx.Json;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Colorful;

public class EndlessLevel : MonoBehaviour
{
    /// <summary>
    /// Counts every zombie created by InstanceZombie. It is static, so Start resets it.
    /// </summary>
    static public int count_all_zombies = 0;
    /// <summary>
    /// Index of the next replayed value. It starts at 2 because the first two saved values are
    /// max_parts and the boss flag.
    /// </summary>
    static private int count_random = 2;
    /// <summary>
    /// True when values are drawn fresh, false when a saved path is replayed.
    /// </summary>
    static private bool is_random_path = true;
    /// <summary>
    /// Shared across instances. It holds max_parts, then the boss flag, then every recorded
    /// MyRandom result in call order.
    /// </summary>
    static public List<int> random_values = new List<int>();//Array of all values generated at random
    public int min_rate_spawn = 30;
    public int max_rate_spawn = 60;
    public bool is_endless = false;
    public bool is_endless_already_generating = false;
    public int max_parts = 20;
    /// <summary>
    /// Index into parts of the most recently placed part. It is -1 before the first part, and a
    /// special part sets it to 0.
    /// </summary>
    int last_part_id = -1;
    public LvlSetting lvl_setting = 0;
    public LvlSettingParts[] lvl_settings_parts;
    public int spawn_checkpoint = 0;
    public Parts[] parts;
    public Parts[] additional_parts;
    public RoadManager road_manager;
    private RazlomDifficulty razlom_difficulty;
    private float razlom_count;
    public Razlom[] razloms_yama;
    public Razlom razlom_bombs;
    public GameObject razlom;
    public GameObject[] zombies;
    public GameObject[] zombies_instances;
    public GameObject zombie_boss;
    /// <summary>
    /// Boss permission stored as 0 or 1, an int so it can be saved in random_values.
    /// </summary>
    int is_can_respawn_zombie_boss = 0;
    public GameObject sign_zombie_boss;
    public GameObject zombie_run;
    public Obstacles[] barrels_boxes;
    public Obstacles bus;
    public GameObject current_part;
    private Transform current_part_trans;
    public int current_parts = 0;
    /// <summary>
    /// Distance in z between the starts of consecutive parts.
    /// </summary>
    int part_length = 140;
    public GameObject checkpoint;
    public GameObject finish_go;
    /// <summary>
    /// Set after a zombie stack, so the next open slot in RespawnZombie may try a boss.
    /// </summary>
    bool is_possible_respawn_boss = false;
    /// <summary>
    /// Limits special parts to one per level.
    /// </summary>
    bool is_already_special_spawned = false;

    /// <summary>
    /// Sets up the zombie copies, restores or records max_parts and the boss flag, and applies the
    /// car's settings. It then generates the whole level, unless the level is endless.
    /// </summary>
    void Start()
    {
        
        if (current_part == null)
        {
            Main.DebugLogError("Generation Error - OnStart");
            return;
        }
        current_part_trans = current_part.transform;

        //Instantiate zombies 
        zombies_instances = new GameObject[zombies.Length];
        for (int i = 0; i < zombies.Length; i++)
        {
            // Each copy is placed 1000 units behind its prefab's position. Zombies is replaced by
            // these copies below, so later spawns clone them.
            zombies_instances[i] = Instantiate(zombies[i], zombies[i].transform.position- Vector3.forward * 1000f, zombies[i].transform.rotation);
        }            
        zombies = zombies_instances;

        count_all_zombies = 0;
        GameObject manager_go = GameObject.Find("_RoadManager");
        if(manager_go != null)
        {
            road_manager = manager_go.GetComponent<RoadManager>();
        }

        is_random_path = true;
        count_random = 2;

        // A saved path is read only for a real, non-test, non-endless level. An unreadable or
        // empty path leaves random_values empty, which switches to fresh random generation.
        if (Main.current_level != null && !Main.current_level.is_random_lvl_test && !is_endless)
        {
            random_values.Clear();
            int[] saved_values = new int[0];
            try
            {
                saved_values = JsonReader.Deserialize<int[]>(Main.current_level.GetRandomLevelPath());
            }
            catch(System.Exception e)
            {
                Main.DebugLogError("Failed  Deserialize GetRandomLevelPath: " + e.Message);
            }
            if (saved_values == null) saved_values = new int[0];
            foreach (int value in saved_values) random_values.Add(value);                

           

            is_random_path = random_values.Count == 0;
        }

        if (!is_endless)
        {

            if (Main.current_level != null)
            {
                if (is_random_path)
                {
                    if (Menu.I != null)
                    {
                        // Respawn Zombie boss
                        foreach (Level level in Menu.I.levels)
                        {
                            if (level.id == 3 && level.GetCurrentPoints() > 0) // 3 - Zombie Country
                            {
                                is_can_respawn_zombie_boss = 1;
                                break;
                            }
                        }
                    }

                    // The car's part count and pit difficulty are applied only when the current
                    // car is not the last entry in Main.I.cars.
                    if (Main.current_car_id < Main.I.cars.Length - 1)
                        max_parts = Main.I.cars[Main.current_car_id].random_lvl_max_parts;

                    if (!Main.current_level.is_random_lvl_test)
                    {
                        // These two values go first so that a replay can read them at indices 0
                        // and 1 before MyRandom starts at index 2.
                        random_values.Add(max_parts);
                        random_values.Add(is_can_respawn_zombie_boss);
                    }

                }
                else
                {
                    if (random_values.Count > 0)
                    {
                        max_parts = random_values[0];
                        is_can_respawn_zombie_boss = random_values[1];
                    }
                    else
                    {
                        Main.DebugLogError("max_parts not loaded.");
                    }
                }

                if (road_manager != null)
                {
                    // Generate fills road_parts from index 1 to max_parts, so it needs max_parts
                    // plus one slots.
                    road_manager.road_parts = new Transform[max_parts + 1];
                }
            }


            if (Main.current_car_id < Main.I.cars.Length - 1)
            {
                razlom_difficulty = Main.I.cars[Main.current_car_id].random_razlom_difficulty;
            }

            SetLvlSetting();

            Main.DebugLog("is_endless: " + is_endless + ", max_parts: " + max_parts + ", is_can_respawn_zombie_boss: " + is_can_respawn_zombie_boss);
            Generate();
            // The whole level exists once Generate returns, so Update has nothing left to do.
            enabled = false;
        }
        else
        {
            // Endless mode always allows the boss, uses normal pit difficulty and leaves part
            // building to Update.
            is_can_respawn_zombie_boss = 1;            
            razlom_difficulty = RazlomDifficulty.normal;            
        }
        
    }

    void SetCurrentRazlom(RazlomDifficulty type)
    {
        razlom_difficulty = type;        
    }

    /// <summary>
    /// Picks the visual setting at random, replaced by the level's saved setting when a real level
    /// exists. It then keeps only that setting's scenery and removes the rest.
    /// </summary>
    void SetLvlSetting()
    {
        lvl_setting = (LvlSetting)Random.Range(0, lvl_settings_parts.Length);
        if (Main.current_level != null && !Main.current_level.is_random_lvl_test)
        {
            lvl_setting = (LvlSetting)Main.current_level.GetRandomSetting();
        }

        if (!is_endless)
        {
            if (lvl_setting == LvlSetting.LVL_FOREST)
            {
                RenderSettings.fog = false;
            }
            else
            {
                RenderSettings.fog = true;
            }


            if (Main.GraphicsQuality == GFX.ULTRA)
            {
                // Set color correction for camera
                if (Camera.main)
                {
                    VintageFast vintageFast = Camera.main.GetComponent<VintageFast>();
                    if (vintageFast != null)
                    {
                        switch (lvl_setting)
                        {
                            case LvlSetting.LVL_DESERT:
                                vintageFast.Filter = InstragramFilter.F1977;
                                vintageFast.Amount = 0.4f;
                                break;
                            case LvlSetting.LVL_CITY:
                                vintageFast.Filter = InstragramFilter.Nashville;
                                vintageFast.Amount = 0.5f;
                                break;
                            case LvlSetting.LVL_FOREST:
                                vintageFast.Filter = InstragramFilter.Valencia;
                                vintageFast.Amount = 0.8f;
                                break;
                            case LvlSetting.LVL_WINTER:
                                vintageFast.Filter = InstragramFilter.Hudson;
                                vintageFast.Amount = 0.7f;
                                break;
                        }
                    }
                }
            }
        }
        

        // Turn on area by type
        for (int i = 0; i < lvl_settings_parts.Length; i++)
        {
            if (i == (int)lvl_setting)
            {
                if (lvl_settings_parts[i].bg_near != null)
                {
                    lvl_settings_parts[i].bg_near.SetActive(true);
                }
                if (lvl_settings_parts[i].bg_far != null)
                {
                    lvl_settings_parts[i].bg_far.SetActive(true);
                }
                if (lvl_settings_parts[i].sky != null)
                {
                    lvl_settings_parts[i].sky.SetActive(true);
                }
                if (lvl_settings_parts[i].particle_effect != null && Camera.main != null)
                {
                    if (Main.GraphicsQuality > GFX.LOW)
                    {
                        // Particle of current level
                        Vector3 _pos = Camera.main.transform.TransformPoint(lvl_settings_parts[i].particle_effect.transform.position);
                        GameObject part_going = Instantiate(lvl_settings_parts[i].particle_effect, _pos, Quaternion.identity);
                        part_going.transform.SetParent(Camera.main.transform);

                        part_going.transform.localRotation = lvl_settings_parts[i].particle_effect.transform.rotation;
                    }
                }
            }
            else
            {
                // Scenery of every other setting is destroyed and its road texture is unloaded.
                if (lvl_settings_parts[i].bg_near != null)
                {
                    Destroy(lvl_settings_parts[i].bg_near);
                }
                if (lvl_settings_parts[i].bg_far != null)
                {
                    Destroy(lvl_settings_parts[i].bg_far);
                }
                if (lvl_settings_parts[i].sky != null)
                {
                    Destroy(lvl_settings_parts[i].sky);
                }
                if (lvl_settings_parts[i].road_material != null)
                {
                    Resources.UnloadAsset(lvl_settings_parts[i].road_material.mainTexture);
                }
            }
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Appends another reference to zombies[5], so later random picks choose that zombie more
    /// often. With 8 entries the array becomes 9, which gives it 2 chances in 9.
    /// </summary>
    void AddFatZombieToArray()
    {
        GameObject[] tmp_zombies = new GameObject[zombies.Length + 1];
        for (int i = 0; i < tmp_zombies.Length; i++)
        {
            if (i < zombies.Length)
            {
                tmp_zombies[i] = zombies[i];
            }
            else
            {
                tmp_zombies[i] = zombies[5];// Fat zombie
            }
        }
            
        zombies = tmp_zombies;
    }

    /// <summary>
    /// Places one part 140 units past the current one, after first adding whatever belongs at the
    /// joint behind the previous part. It then fills the new part and calls itself until
    /// current_parts reaches max_parts.
    /// </summary>
    void Generate()
    {
        bool is_last_part = false;

        Vector3 start_pos = current_part.transform.position;
        start_pos.z += part_length;

        // Nothing is placed at the joint before the first generated part.
        if (last_part_id >= 0)
        {
            // Joint contents are chosen in this priority order: an endless checkpoint every
            // spawn_checkpoint parts, the finish before the last part, a pit or bus after a part
            // marked is_yama, a bus after parts 21 or 19, and otherwise a boss or runners.
            if (is_endless && spawn_checkpoint > 0 && current_parts % spawn_checkpoint == 0)
            {
                RespawnCheckpoint(checkpoint, start_pos);
            }
            else if (!is_endless && current_parts == max_parts - 1)
            {
                is_last_part = true;
                RespawnCheckpoint(finish_go, start_pos);
            }
            // just for level 3
            else if (razlom != null && parts[last_part_id].is_yama)
            {
                // Outside endless mode, pits are capped at max_parts / 2.5 rounded, which is 8 for
                // 20 parts. Once the cap is reached, no value is drawn and rand stays 0, so a bus
                // is placed.
                float rand = (!is_endless && razlom_count < Mathf.RoundToInt(max_parts / 2.5f)) || is_endless ? MyRandom(0, 100) : 0;
                // Values 21 to 99 of 0..99 give a pit, about 79 in 100.
                if (rand > 20)
                {
                    // RAZLOM
                    Razlom razlom = null;
                    // Forest, winter and part 19 always use bombs. Otherwise MyRandom(0, 2)
                    // returns 0 or 1, which is cast to yama or bombs by the order of RazlomType.
                    RazlomType type = lvl_setting == LvlSetting.LVL_FOREST || lvl_setting == LvlSetting.LVL_WINTER || last_part_id == 19 ? RazlomType.bombs : (RazlomType)MyRandom(0, 2);
                    switch (type)
                    {
                        case RazlomType.bombs: razlom = razlom_bombs; break;
                        case RazlomType.yama:
                            if (razloms_yama.Length > (int)razlom_difficulty)
                                razlom = razloms_yama[(int)razlom_difficulty];
                            else
                                Main.DebugLogError("yama not loaded.");
                            break;
                        default: break;
                    }

                    if (razlom != null)
                    {
                        GameObject rz = Instantiate(razlom.prefab, start_pos, Quaternion.identity);
                        rz.transform.SetParent(current_part_trans);
                        // The pit's length pushes the next part forward, so that part starts after
                        // the pit.
                        start_pos.z += razlom.length;

                        razlom_count++;

                        if (type == RazlomType.bombs)
                        {
                            RazlomRoadBombs rrb = rz.GetComponent<RazlomRoadBombs>();
                            if (rrb != null)
                            {
                                rrb.RespawnBombs(razlom_difficulty);
                            }

                            // Set material
                            if ((int)lvl_setting < lvl_settings_parts.Length)
                            {
                                rz.GetComponent<Renderer>().material = lvl_settings_parts[(int)lvl_setting].road_material;
                            }
                        }
                    }
                    else
                    {
                        Main.DebugLogError("current_razlom is null!");
                    }
                }
                else
                {
                    // The bus is centred at x 0 and lifted by its own offset above the joint.
                    Vector3 _pos = start_pos + Vector3.up * bus.offset_y;
                    _pos.x = 0f;
                    Instantiate(bus.go, _pos, bus.go.transform.rotation);
                }
            }
            else if (last_part_id == 21)
            {
                Vector3 _pos = start_pos + Vector3.up * bus.offset_y;
                _pos.x = 0f;
                Instantiate(bus.go, _pos, bus.go.transform.rotation);
            }
            else if (last_part_id == 19)
            {
                Vector3 _pos = start_pos + Vector3.up * bus.offset_y;
                _pos.x = 0f;
                Instantiate(bus.go, _pos, bus.go.transform.rotation);
            }
            else
            {
                // The runner prefab is the fallback when no boss is placed here.
                RespawnZombieBoss(start_pos, zombie_run);
            }
        }
        bool is_next_special_part = false;
        int _last_part_id;
        GameObject _part;

        // A special part is tried once per normal level, only after more than 4 parts and never as
        // the final part. Because of short-circuiting, MyRandom is called only when the earlier
        // tests pass, and replay depends on this. Values 61 to 99 win, about 39 in 100.
        if (!is_endless && !is_already_special_spawned && current_parts > 4 && current_parts < max_parts - 1 && MyRandom( 0, 100 ) > 60 )
        {
            is_next_special_part = true;    
            is_already_special_spawned = true; 
            _part = additional_parts[MyRandom(0, additional_parts.Length)].go;
            // A special part records id 0, so the next joint and the material checks treat it as
            // part 0.
            _last_part_id = this.last_part_id = 0;
        }
        else
        {
            _last_part_id = this.last_part_id = GetRandomPart();
            _part = parts[_last_part_id].go;
        }

        // first part materials
        if (current_parts == 0)
        {
            if ((int)lvl_setting < lvl_settings_parts.Length)
                current_part.GetComponent<Renderer>().material = lvl_settings_parts[(int)lvl_setting].road_material;
        }

        // Disable Cur Part
        if (!is_endless)
            if (current_parts >= 2)
                current_part.SetActive(false);

        // Instance next part
        current_part = Instantiate(_part, start_pos, Quaternion.identity);
        if (is_next_special_part)
        {
            // Instantiate keeps the prefab's active state, so special parts are switched on
            // explicitly.
            current_part.SetActive(true);
        }
        current_part_trans = current_part.transform;
        current_parts++;

        if (!is_endless)
        {
            // current_parts has already been incremented, so the first generated part gets the
            // name prefix 2 and is stored at road_parts[1].
            current_part.name = (current_parts + 1) + "_" + current_part.name;
            if(road_manager != null)
            {
                road_manager.road_parts[current_parts] = current_part_trans;
            }
        }

        // Set material
        if ((int)lvl_setting < lvl_settings_parts.Length && _last_part_id != 3 && lvl_settings_parts[(int)lvl_setting].road_material != null)
        {
            current_part.GetComponent<Renderer>().material = lvl_settings_parts[(int)lvl_setting].road_material;
        }

        // Every max_parts / 3 parts, another fat zombie is added to the pool. With max_parts at
        // 20, this happens at parts 6, 12 and 18.
        if(current_parts % (max_parts / 3) == 0)
        {
            AddFatZombieToArray();
        }

        // The final part, which begins at the finish, gets no zombies or barrels.
        if (!is_last_part)
        {
            if (is_next_special_part)
            {
                SpecialRandomPart srp = current_part.GetComponent<SpecialRandomPart>();
                if(srp != null)
                {
                    srp.MoveTramplins(razlom_difficulty);
                    RespawnZombieOnSpecialPart(srp.zombies_respawn_area);
                }
            }
            else
            {
                RespawnZombie(start_pos);
            }
	    }

        // The recursion depth equals the number of parts still to build.
        if (current_parts < max_parts)
        {
            Generate();
        }
        else //last parts
        {
            // Clearing the flag lets Update trigger the next batch in endless mode.
            is_endless_already_generating = false;
            if (!is_endless)
            {
                SavePath();
			}
        }
    }

    /// <summary>
    /// Writes random_values as a JSON int array such as [20,1,7] to the current level, in the form
    /// Start deserializes. Nothing is saved for test levels or an empty list.
    /// </summary>
    void SavePath()
    {
        if (Main.current_level != null && !Main.current_level.is_random_lvl_test && random_values.Count > 0)
        {
            StringBuilder json = new StringBuilder("[");

            for (int i = 0; i < random_values.Count; i++)
            {
                if (i > 0) json.Append(",");
                json.Append(random_values[i]);
            }

            json.Append("]");

            Main.current_level.SetRandomLevelPath(json.ToString());
        }
    }

    /// <summary>
    /// Returns a value from _min inclusive to _max exclusive and records it when a real level is
    /// being generated. When replaying, it returns the next saved value instead. Past the end of
    /// the saved list, it logs an error and returns 0.
    /// </summary>
    int MyRandom(int _min, int _max)
    {
        int rand = 0;
        if (is_random_path)
        {
            rand = UnityEngine.Random.Range(_min, _max);
            if (!is_endless && Main.current_level != null && !Main.current_level.is_random_lvl_test)
            {
                random_values.Add(rand);
            }
        }
        else if (count_random < random_values.Count)
        {
            rand = random_values[count_random];
            count_random++;
        }
        else
        {
            Main.DebugLogError("random error!!");
        }
        return rand;
    }
    /// <summary>
    /// Draws an int between _min*100 and _max*100 and divides it by 100, so results have two
    /// decimals but are stored as ints. For example, MyRandom(1f, 3.5f) may draw 237, save 237 and
    /// return 2.37, and a replay that reads 237 also returns 2.37.
    /// </summary>
    float MyRandom(float _min, float _max)
    {
        float rand = 0;
        if (is_random_path)
        {
            rand = UnityEngine.Random.Range((int)(_min * 100f), (int)(_max * 100f));
            if (!is_endless  && Main.current_level != null && !Main.current_level.is_random_lvl_test)
            {
                random_values.Add((int)rand);
            }
        }
        else if (count_random < random_values.Count)
        {
            rand = random_values[count_random];
            count_random++;
        }
        else
        {
            Main.DebugLogError("random error!!");
        }
        return rand / 100;
    }








    // return id
    int GetRandomPart()
    {
        // Makes up to 10 draws for a part that differs from the last one. It skips part 3 unless
        // the setting value is 0, and skips part 19 and the final entry of parts outside forest
        // and city. Every draw is recorded, whether it is rejected or not. If all 10 draws fail,
        // the last one is returned anyway.
        int rand = 1;
        for (int i = 0; i < 10; i++)
        {
            rand = MyRandom(0, parts.Length);
            if (last_part_id != rand)
            {
                if (rand == 3 && lvl_setting != 0)
					continue;

                if ((rand == 19 || rand == parts.Length -1) && lvl_setting != LvlSetting.LVL_FOREST && lvl_setting != LvlSetting.LVL_CITY)
                    continue;

                return rand;
            }
        }
        return rand;
    }

    // start_pos - start of current part
    void RespawnCheckpoint(GameObject go, Vector3 start_pos)
    {
        // Places go at the joint's z, using the checkpoint prefab's x and a fixed height of -0.45.
        Vector3 _pos = checkpoint.transform.position;
        _pos.y = -0.45f;
        _pos.z = start_pos.z;

        if (go != null)
        {
            Instantiate(go, _pos, go.transform.rotation);
        }
    }

    /// <summary>
    /// Splits the part into evenly spaced slots and fills them with barrels, zombie stacks, bosses
    /// or single zombies. _count rises from min_rate_spawn to max_rate_spawn as the level
    /// progresses. With 30 and 60 at part 10 of 20, it is 45 over 110 usable units, a step of about
    /// 2.44.
    /// </summary>
    void RespawnZombie(Vector3 start_pos)
    {
        int offset_to_end = 10;
        int _count = (int)Mathf.Lerp(min_rate_spawn, max_rate_spawn, (float)current_parts / max_parts);
        // The first slot is 10 units into the part and the last is about 20 units before its end.
        float length_for_spawn = part_length - offset_to_end * 3;
        float spawn_step = length_for_spawn / _count;
        int last_spawned_bar = 0, last_spawned_bar_indx = 5;
        is_possible_respawn_boss = false;

        int boss_zombie_spawn = 0;
        int boss_zombie_need_spawn = 2;
        // Advancing i inside the loop leaves gaps after barrels, stacks and bosses.
        for (int i = 0; i < (int)(length_for_spawn / spawn_step); i++)
        {
            Vector3 _pos = new Vector3(MyRandom(-0.4f,0.65f), 15f, start_pos.z + offset_to_end + spawn_step * i + MyRandom(-spawn_step / 2.5f, spawn_step / 2.5f));
            RaycastHit hit = new RaycastHit();
            // Ground is found by a downward ray from height 15 over 30 units, tested against layer
            // 15 only. Slots with no ground or a slope over 20 degrees stay empty.
            if (Physics.Raycast(_pos, -Vector3.up, out hit, 30f, 1 << 15))
            {
                if (Vector3.Angle(hit.normal, Vector3.up) <= 20)
                {
                    // Barrels need nearly flat ground, under 4 degrees, and more than 5 slots
                    // since the previous barrel.
                    if (Vector3.Angle(hit.normal, Vector3.up) < 4 && i - last_spawned_bar > last_spawned_bar_indx)
                    {
                        // Outside winter, the last two entries of barrels_boxes are excluded.
                        int barrels_count = lvl_setting != LvlSetting.LVL_WINTER ? barrels_boxes.Length - 2 : barrels_boxes.Length;
                        int id = MyRandom(0, barrels_count);
                        Vector3 pos2 = hit.point + Vector3.up * barrels_boxes[id].offset_y;
                        pos2.x = 0f;
                        Instantiate(barrels_boxes[id].go, pos2, barrels_boxes[id].go.transform.rotation);
                        last_spawned_bar = i;
                        i += 4;
                    }
                    else
                    {
                        int min_random = 60;// % stack
                        int max_stack_next_begin = 7; //count stack

                        
                        // Values 61 to 99 start a stack of 3 to 6 zombies, each 1 to 3.5 units
                        // further along. The stack ends early where the ray finds no ground or a
                        // slope of 40 degrees or more.
                        if(MyRandom(0,100) > min_random)
                        {
                            int z_stack = MyRandom(3, max_stack_next_begin);
                            float dist = 0.0f;
                            
                            for (int j = 0; j < z_stack; j++)
                            {                               
                                int id = MyRandom(0, zombies.Length);
                                dist += MyRandom(1f, 3.5f);
                                // y = max (hit point) + distance
                                Vector3 pos2 = new Vector3( MyRandom(-0.4f, 0.65f), hit.point.y + 7f, hit.point.z + dist);
                                RaycastHit hit2 = new RaycastHit();

                                if (!Physics.Raycast(pos2, -Vector3.up, out hit2, 30f, 1 << 15))
                                    break;                                

                                if (Vector3.Angle(hit2.normal, Vector3.up) >= 40)
                                    break;

                                InstanceZombie(zombies[id], hit2.point + Vector3.up * 2f, zombies[id].transform.rotation);
                                
                            }
                            i += (z_stack + 6);
                            is_possible_respawn_boss = true;// Can has after stack
                        }
                        else
                        {
                            // Here last_part_id already refers to the part being filled. At most
                            // two bosses are placed per part, each only in a slot right after a
                            // stack, and the flag is cleared whichever branch runs.
                            if (is_possible_respawn_boss && last_part_id != 3 && boss_zombie_spawn < boss_zombie_need_spawn)//3 - zombie country - do not respawn
                            {
                                // A true result means flat ground, whether the boss or the fat
                                // zombie was placed. Either way it counts toward the limit and
                                // skips 4 slots.
                                if (RespawnZombieBoss(hit.point, zombies[5]))//5 - Fat Zombie
                                {
                                    boss_zombie_spawn++;
                                    i += 4;
                                }
                            }
                            else
                            {
                                int id = MyRandom(0, zombies.Length);
                                InstanceZombie(zombies[id], hit.point + Vector3.up * 4f, zombies[id].transform.rotation);
                            }
                            is_possible_respawn_boss = false;
                        }                        
                    }
                }
            }
        }
    }

    /// <summary>
    /// For each spawn area, places one zombie every 3 units along z from the collider's bounds
    /// minimum, up to 30 zombies, with up to 1 unit of jitter, and then destroys the area object. A
    /// 20 unit area gives slots at offsets 0 to 18, which is seven zombies where ground is found.
    /// </summary>
    public void RespawnZombieOnSpecialPart(Collider[] respawn_areas)
    {
        // respawn - only for dynamic parts! Zombie the simplest - 1 for everywhere. Number of spawns is calculated by the number of GOs
        for (int i = 0; i < respawn_areas.Length; i++)
        {
            if (respawn_areas[i] != null)
            {
                Vector3 min = respawn_areas[i].bounds.min;
                Vector3 max = respawn_areas[i].bounds.max;
                for (int n = 0; n < 30; n++)
                {
                    float dist = 3;
                    if (min.z + dist * n >= max.z)
                        break;

                    Vector3 _pos = new Vector3(MyRandom(-0.4f, 0.65f), 15f, min.z + dist * n + MyRandom(-dist / 3, dist / 3));
                    RaycastHit hit = new RaycastHit();
                    if (Physics.Raycast(_pos, -Vector3.up, out hit, 30f, 1 << 15))
                    {
                        int id = MyRandom(0, zombies.Length);
                        InstanceZombie(zombies[id], hit.point + Vector3.up * 4f, zombies[id].transform.rotation);
                    }
                }
                Destroy(respawn_areas[i].gameObject);
            }
        }
    }

    // true - normal


    bool RespawnZombieBoss(Vector3 pos, GameObject alternative_zombie)
    {
        
        // Samples the ground at x 0 at pos.z and at 5, 10 and 15 units back. The spot counts as
        // flat when every hit lies within 0.5 of the first. The hit 15 units back positions the
        // boss sign. The method returns flatness, not whether the boss was placed.
        bool is_flat = true;
        float comparedPosHeight = 0f;
        Vector3 ori = Vector3.zero;
        for (int i = 0; i < 4; i++)
        {
            Vector3 _pos = new Vector3(0f, 15, pos.z - 5 * i);
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(_pos, -Vector3.up, out hit, 30f, 1 << 15))
            {
                if(i == 0)
                {
                    comparedPosHeight = hit.point.y;
                    continue;
                }
                else
                {
                    if (comparedPosHeight - hit.point.y > 0.5f || comparedPosHeight - hit.point.y < -0.5f)
                    {
                        is_flat = false;
                        break;
                    }
                }
                if (i == 3)
                    ori = hit.point;
            }
        }

        float offset_for_last_part = 0.2f;
        // Spawns start 5 units above pos and 0.2 units forward.
        Vector3 _pos2 = new Vector3(0f, pos.y + 5f, pos.z + offset_for_last_part);
        Vector3 signPos = new Vector3(2.5f, ori.y - 0.5f, ori.z);

        // The boss needs both permission and flat ground. Otherwise, the runner prefab spawns 1 to
        // 3 copies stepping 1 to 2.5 units forward at x 0.4, and any other fallback spawns once.
        if (is_can_respawn_zombie_boss == 1 && is_flat)
        {
            // Respawn Boss Zombie               
            {
                InstanceZombie(zombie_boss, _pos2, zombie_boss.transform.rotation);
                GameObject s = Instantiate(sign_zombie_boss, signPos, sign_zombie_boss.transform.rotation);
                s.transform.SetParent(current_part_trans);
            }
        }
        else
        {
            if (alternative_zombie == zombie_run)
            {
                int value = MyRandom(1, 4);
                for (int i = 0; i < value; i++)
                {
                    _pos2.z += MyRandom(1f, 2.5f);
                    _pos2.x = 0.4f;
                    InstanceZombie(alternative_zombie, _pos2, alternative_zombie.transform.rotation);
                }
            }
            else
            {
                InstanceZombie(alternative_zombie, _pos2, alternative_zombie.transform.rotation);
            }
        }
        return is_flat;
    }

    /// <summary>
    /// Parents each zombie to the current part, so it is deactivated or destroyed along with that
    /// part. It then calls SetPosition(true) on the zombie's ZombiePartsAccessor, and only boss
    /// instances are allowed to revive.
    /// </summary>
    void InstanceZombie(GameObject _prefab, Vector3 _pos, Quaternion _rot)
    {
        GameObject zombie = Instantiate(_prefab, _pos, _rot, current_part_trans);
        //not the best way!
        count_all_zombies++;
        if (zombie != null)
        {
            ZombiePartsAccessor zombieAccessor = zombie.GetComponent<ZombiePartsAccessor>();
            if (zombieAccessor != null)
            {                
                zombieAccessor.zombie.SetPosition(true);
                if (_prefab == zombie_boss)
                {
                    zombieAccessor.zombie.is_can_revive = true;
                }
            }
        }
    }

    /// <summary>
    /// In endless mode, once the car's z passes the start of the newest part, three more parts are
    /// built in one call.
    /// </summary>
    void Update()
    {
        if (is_endless && CarController.I != null && CarController.I.mytrans != null && is_endless_already_generating == false)
        {
            if (current_part_trans.position.z - CarController.I.mytrans.position.z < 0)
            {
                is_endless_already_generating = true;
                //not the best way! add parts
                max_parts += 3;
                Generate();
            }
        }
    }

    //Class barrels and boxes
    [System.Serializable]
    public class Obstacles {
    	public GameObject go;
    	/// <summary>
    	/// Height added above the ground point when go is placed.
    	/// </summary>
    	public float offset_y;
    }

    //Class Parts
    [System.Serializable]
    public class Parts {
    	public GameObject go;
    	/// <summary>
    	/// Marks a part after which a pit or bus is placed at the next joint.
    	/// </summary>
    	public bool is_yama;
    }

    public enum PartDifficulty
    {
        low,
        high
    }

    //Class Lvl settings
    [System.Serializable]
    public class LvlSettingParts {
        public GameObject sky;
        public GameObject bg_near;
        public GameObject bg_far;
        public Material road_material;
        public GameObject particle_effect;
    }

    /// <summary>
    /// The order matters because MyRandom(0, 2) is cast directly to this enum.
    /// </summary>
    public enum RazlomType
    {
        yama,
        bombs
    }

    //Class Razlom
    [System.Serializable]
    public class Razlom {
        public GameObject prefab;
        /// <summary>
        /// Distance in z that the pit occupies; the next part starts this much further on.
        /// </summary>
        public int length;
    }
}
