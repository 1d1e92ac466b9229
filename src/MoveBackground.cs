/*
 * Moves background layers along z with the car to create depth. Plain layers follow the car
 * directly, while constructor layers are tiled. The first part of each type clones itself up to
 * max_parts, and each part jumps forward by max_parts lengths once the car passes it; horizon
 * parts can also jump back. Static per-type counters number the parts, and SetTargetTransform
 * resets them while setting the car to follow.
 */
using UnityEngine;

public class MoveBackground : MonoBehaviour {
    public MoveType type;
    public int length = 280;
    public int max_parts = 2;
    private int start_offset_z = -20;
    public float speed;
    private Transform trans;
    public static Transform car_trans;
    public bool is_manual_index;
    public int index;
    /// <summary>
    /// Counts the parts started per type, indexed by MoveType's integer value.
    /// </summary>
    public static int[] count_parts = new int[4];
    public int move_index;
    public bool is_constructor;
    private bool already_copypaste, already_moved;
    private Vector3 start_pos;
    private Vector3 new_pos;
    private bool is_first_part;
    public GameObject additional_object;
    public FloatingObject[] floating_objects;
    private bool attach_to_camera;
    //for final scene
    private bool is_final_scene;
    public static bool is_final_scene_stopper = false;
    private float final_scene_stopper_pos_z = 1726.6f;//1619f + 107f;

    void Awake() {
        trans = transform;
        start_pos = trans.position;
    }

    void Start() {
        count_parts[(int)type]++;

        if (is_manual_index) {
            // With manual indexing, a part placed below z 0 is index 1 and the first part; any
            // other part is index 2.
            if (trans.position.z < 0) {
                index = 1;
                is_first_part = true;
            } else {
                index = 2;
            }
        } else {
            // Otherwise the index is the start order within the type, and the first part to start
            // is the first part.
            index = count_parts[(int)type];
            if (count_parts[(int)type] == 1) is_first_part = true;
        }
        //Look +- for adaptive width
        if (is_first_part && Main.current_level != null && Main.aspect_ratio > 1.8f) {
            // On screens wider than 1.8:1, a four-part mountain gets 6 parts and forest or winter
            // horizons get 3.
            if (type == MoveType.mountain && max_parts==4) {
                max_parts = 6;
            } else if (type == MoveType.horizont) {
                LvlSetting lvl_setting;
                if (Main.current_level.is_random_lvl) {
                    lvl_setting = (LvlSetting)Main.current_level.GetRandomSetting();
                } else {
                    lvl_setting = Main.current_level.lvl_setting;
                }
                if (lvl_setting == LvlSetting.LVL_FOREST || lvl_setting == LvlSetting.LVL_WINTER) {
                    max_parts = 3;
                }
            }
        }
        Decor();
        if (is_constructor) {
            GameObject go_finish = GameObject.Find("finish");
            if (go_finish) {
                Finish script_finish = go_finish.GetComponent<Finish>();
                if (script_finish) {
                    if (script_finish.type == FinishType.space_rocket) {
                        is_final_scene = true;
                        is_final_scene_stopper = false;
                    }
                }
            }
        }
    }

    public static void SetTargetTransform(Transform tr) {
        count_parts = new int[4];
        car_trans = tr;
    }

    void Update() {
        if (type == MoveType.skybox) {//FIX camera when GameOver
            if (!attach_to_camera && CarController.is_gameover) {
                attach_to_camera = true;
                trans.SetParent(Camera.main.transform);
            } else if (attach_to_camera && !CarController.is_gameover) {
                attach_to_camera = false;
                trans.SetParent(null);
            }

        }

        if (car_trans != null && !CarController.is_gameover) {
            new_pos = trans.position;
            if (is_constructor) {
                if (!is_final_scene || !is_final_scene_stopper) {
                    // Offset -20, car z 100, speed 0.5, index 2, move_index 0 and length 280 give
                    // -20+50+280 = 310.
                    new_pos.z = start_offset_z + (car_trans.position.z * speed) + ((index-1 + move_index) * length);
                }
                //check final scene scale factor
                if (is_final_scene && !is_final_scene_stopper && new_pos.z >= final_scene_stopper_pos_z && type == MoveType.horizont) {
                    // Once a horizon part reaches z 1726.6 in the rocket-finish scene, the shared
                    // stopper freezes z for all final-scene constructor parts.
                    is_final_scene_stopper = true;
                }
            } else {
                // Car z 100, start z 0 and speed 0.5 give (100+0+9)*0.5 = 54.5.
                new_pos.z = (car_trans.position.z + start_pos.z + 9f)  * speed;
            }
            trans.position = new_pos;
            if (is_constructor) {
                float dz = car_trans.position.z - trans.position.z;
                // Only the first part clones, and only once, making max_parts-1 copies; each copy
                // counts itself in its own Start.
                if (!already_copypaste && is_first_part && count_parts[(int)type] < max_parts) {
                    for (int i = 1; i < max_parts; i++) {
                        CreatePart();
                    }
                } else if (!already_moved && dz > length + 20) {
                    // When the car is more than length+20 past this part, the part jumps ahead by
                    // max_parts lengths, so length 280 and 2 parts shift it 560.
                    already_moved = true;
                    MovePart();
                } else if (type == MoveType.horizont && !already_moved && dz < -length*(max_parts-1)+18) {
                    already_moved = true;
                    MovePartBack();
                }
            }
        }
    }

    void CreatePart() {
        already_copypaste = true;
        // Each copy is placed one length further on, and its own Update then sets its z from its
        // index.
        new_pos.z += length - car_trans.position.z * speed;
        Instantiate(this, new_pos, trans.rotation);
    }

    void MovePart() {
        already_moved = true;
        move_index += max_parts;
        Decor();
        foreach(FloatingObject fo in floating_objects) {
            fo.ResetPosition();
        }
        already_moved = false;
    }

    void MovePartBack() {
        already_moved = true;
        move_index -= max_parts;
        already_moved = false;
    }

    void Decor() {
        // The extra object shows on every third position: index 1 with move_index 2 gives 3, so it
        // shows.
        if (additional_object != null) additional_object.SetActive((index + move_index) % 3 == 0);
    }

}
