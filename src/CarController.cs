/*
 * Drives the player's car in a side-view race. Start and CheckItemsUpgrades build the wheel
 * colliders and gadgets from the upgrade levels. Each frame Controls turns touch, tilt and button
 * input into the static accel and the steer field, and FixedUpdate and HandleMotor turn those into
 * torque and forces while springs hold the car on the x = 0 plane. Triggers and collisions send
 * hazards and pickups to the Kill… handlers, which add points, damage and impulses. A crash, an
 * empty tank, a stall or the finish line leads to DestroyWheels, ReviveWindow or the Finish
 * coroutine, which plays the finish scene, saves progress and fills the results window. A second
 * car in a ghost or multiplayer race becomes a kinematic ghost through ActivateGhost, while
 * CarController.I stays on the first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using ReadySprings;
using Colorful;

public class CarController : MonoBehaviour
{

	/// <summary>
	/// Number of canisters a transport-mode run starts with; the HUD and results show the count
	/// held against this maximum, as in "2/3".
	/// </summary>
	public const int fuel_canister_count_max = 3;
	/// <summary>
	/// Points for each canister still held when a transport level is finished, so 3 canisters add
	/// 600 to the score.
	/// </summary>
	public const int points_for_fuel_canister = 200;
	/// <summary>
	/// Number of driven wheel colliders. WheelsInit resets it from the wheel set size, with 5
	/// becoming 4 and 7 becoming 6, and HandleMotor divides the motor torque by it.
	/// </summary>
	int wheels_count = 4;
	/// <summary>
	/// Suspension travel given to every WheelCollider. SetWheelParams also places each collider
	/// half of this distance above its visual wheel.
	/// </summary>
	public float suspensionDistance = 0.2f;
	public float springs = 2f;
	public float dampers = 0.01f;
	public float wheelRadius = 1f;
	/// <summary>
	/// Base motor torque. WheelsInit raises it by 2.5% or 5% for the better wheel sets, and
	/// HandleMotor derives both per-wheel motor torque and brake torque from it.
	/// </summary>
	public float torque = 560;
	/// <summary>
	/// Speed cap in CurrentSpeed units. HandleMotor drops the throttle above it, or above it plus
	/// 10 while accel is over 1.
	/// </summary>
	public int max_speed = 200;
	/// <summary>
	/// While accel is over 1, FixedUpdate adds forward acceleration of this value times 0.75, so 7
	/// gives 5.25. CheckItemsUpgrades lowers it by 1 for some car and ghost-level pairs.
	/// </summary>
	public float nitro_power = 7f;
	/// <summary>
	/// Scales steer into the pitch torque FixedUpdate applies each step. The torque is cut to a
	/// third while wheels[0] and wheels[2] both touch the floor.
	/// </summary>
	public float steer_sens = 0.1f;
	/// <summary>
	/// Brake torque in use. HandleMotor overwrites it every step, with torque/2 for a negative
	/// accel or torque/70 while coasting above 15.
	/// </summary>
	float brakeTorque = 1000;
	public float wheelWeight = 3;
	public float stiffness = 0.6f;
	/// <summary>
	/// Multiplies the share of forward velocity that Impulse removes on a hit, and the strength of
	/// the shake that follows.
	/// </summary>
	public float impulse_decrease = 1f;
	/// <summary>
	/// Added to the rigidbody's center of mass at the end of Start.
	/// </summary>
	public Vector3 shiftCentre = new Vector3(0, -0.25f, 0);
	/// <summary>
	/// Static throttle shared by input, tutorial and finish scripts. -1 brakes and 0 coasts. Values
	/// in (0, 1.02) burn fuel. Values of 1.02 and up are nitro or scripted speed: they burn no fuel
	/// and get the extra forward push.
	/// </summary>
	public static float accel = -1;
	/// <summary>
	/// Static, so it survives scene reloads. Controls stops the save-fuel check after 3 checks in
	/// total.
	/// </summary>
	public static int count_check_accel = 0;
	/// <summary>
	/// Deadline of the current zombie combo window, set one second after the combo's first kill.
	/// </summary>
	public static float zombie_kill_last_time = 0;
	public int health = 1000;
	int start_health = 1000;
	/// <summary>
	/// Cosine of 10 degrees, about 0.985.
	/// </summary>
	public static float maxShootAng = Mathf.Cos(10*Mathf.Deg2Rad);
	/// <summary>
	/// Starting fuel. CheckItemsUpgrades replaces it with a value between min_fuel and max_fuel
	/// that follows the fuel upgrade level.
	/// </summary>
	float fuel = 1500;
	/// <summary>
	/// Fuel burnt per second while the throttle is held below nitro level.
	/// </summary>
	float fuel_decrease = 60;
	/// <summary>
	/// Nitro burnt per second while Nitro runs, so a full 6000 lasts about 18 seconds.
	/// </summary>
	float nitro_decrease = 330;
	float max_nitro = 6000;
	/// <summary>
	/// Below this level the fuel-out hint shows and the fuel icon starts blinking. AddFuel(int)
	/// clears that state once fuel is back at or above it.
	/// </summary>
	float fuel_low_value = 150;
	/// <summary>
	/// Static aim point of the last shot. Fire resets it to zero first and fills it from the chosen
	/// target or from the floor hit.
	/// </summary>
	public static Vector3 hit_point = Vector3.zero;
	/// <summary>
	/// Static direction of the last gun shot: toward hit_point when the target was hit, otherwise
	/// the car's forward.
	/// </summary>
	public static Vector3 fire_direction = Vector3.zero;
	public JWheelType wheelDrive = JWheelType.Front;
	public float maxRPMIncrease = 500;
	public float maxRPMDecrease = 1000;
	/// <summary>
	/// Static race flags. Start resets them because static values outlive a scene reload.
	/// </summary>
	public static bool is_started = false;
	/// <summary>
	/// Car position at the moment StartingRace ran.
	/// </summary>
	public static Vector3 started_pos = Vector3.zero;
	public static bool is_gameover = false;
	public static bool is_finished = false;
	public static bool is_finished_and_stopped = false;
	/// <summary>
	/// Awake reads these two flags to decide whether a second car instance becomes a ghost.
	/// </summary>
	public static bool is_play_with_ghost;
	public static bool is_multiplayer;
	/// <summary>
	/// StartingRace will not start a multiplayer race until Time.time reaches this value. Zero or
	/// less also blocks it.
	/// </summary>
	public static float multiplayer_start_time;
	/// <summary>
	/// Canisters still near the car. CheckFuelCanisters recounts it every frame in transport mode,
	/// and Finish saves and scores it.
	/// </summary>
	public static int fuel_canister_count = 3;
	/// <summary>
	/// Steer value set by the tilt buttons. It is larger than the ±1 to which the accelerometer
	/// path is clamped.
	/// </summary>
	float steer_input_sens = 1.5f;
	/// <summary>
	/// Minimum floor distance below an airborne car for a zombie kill to count as a style bonus.
	/// Crawling zombies need 0.1 less.
	/// </summary>
	public float stuntman_distanse = 1.2f;
    public int max_ammo = 40;
	public bool is_nitro_destroy = true;
	/// <summary>
	/// Points for a bird, for each flip, and the base unit that every zombie bonus is multiplied
	/// from.
	/// </summary>
	int cost_bird = 50;
	int cost_flip = 30;
	int cost_zombie_bonus = 5;
	Camera camera_main;
	public Transform camtrans;
	/// <summary>
	/// Visual wheel transforms chosen by WheelsInit from the active set. The two wheel…2 fields are
	/// only set for 7-element sets.
	/// </summary>
	Transform wheelFR;
	Transform wheelFL;
	Transform wheelBR;
	Transform wheelBL;
	Transform wheelBR2;
	Transform wheelBL2;
	public float projector_FOV = 40;
	public float projector_aspect = 1.9f;
	/// <summary>
	/// Three visual wheel sets, one per wheel upgrade level, ordered FR, FL, BR, BL, then for
	/// 7-element sets two middle wheels and a seventh object that nitro hides. WheelsInit needs all
	/// three sets to have the same length.
	/// </summary>
	public GameObject[] wheel_low;
    public GameObject[] wheel_middle;
    public GameObject[] wheel_top;
	/// <summary>
	/// When nonzero, the garage uses this suspension distance and lowers the car by the difference
	/// from suspensionDistance.
	/// </summary>
	public float suspensionDistanceGarage = 0;
	/// <summary>
	/// Speed a melee zombie kill must beat to earn the splatter bonus. A value of 0 makes Start
	/// copy max_speed into it.
	/// </summary>
	public int splatter_bonus_speed = 0;
	/// <summary>
	/// Earliest time the next splatter bonus may be paid; each bonus pushes it 8 seconds ahead.
	/// </summary>
	public float splatter_bonus_last_time = 0;
	/// <summary>
	/// Shared materials saved by DestroyWheels when a revive is possible. ReviveCar restores them.
	/// </summary>
	Dictionary<MeshRenderer, Material[]> car_materials_for_revive = new Dictionary<MeshRenderer, Material[]>();
	/// <summary>
	/// Detached clones that ExplForce throws when a revive is possible. ReviveCar destroys them.
	/// </summary>
	List<GameObject> car_destroy_parts_go = new List<GameObject>();
	/// <summary>
	/// Canister transforms carried in transport mode. InitTransportMode detaches them or, outside
	/// transport mode, destroys them.
	/// </summary>
	public List<Transform> fuel_canisters = new List<Transform>();
	/// <summary>
	/// Delay in seconds between VibroExplosion and the vibration Update then starts.
	/// </summary>
	float vibro_delay = 0.15f;
	/// <summary>
	/// Whether this run may be saved as a ghost replay. A lower fuel upgrade, a mismatched ghost
	/// level, a start beyond z = 5 or a revive clears it.
	/// </summary>
	bool is_record_path = true;
	/// <summary>
	/// Range the fuel upgrade maps into. max_fuel is also the full length of the fuel bar and the
	/// ceiling of the fuel clamp.
	/// </summary>
	public float min_fuel = 0;
	public float max_fuel = 100;
	/// <summary>
	/// Spring settings for the x-position pull toward 0 and for the turn of the right axis, both
	/// run in FixedUpdate.
	/// </summary>
	public SpringParams posStabParams = new SpringParams(300, 0.6f);
	public SpringParams rotStabParams = new SpringParams(300, 0.7f);
	/// <summary>
	/// Set in degrees, but Awake replaces it with its cosine (15 degrees becomes about 0.966),
	/// which FixedUpdate compares with a dot product.
	/// </summary>
	public float maxAngZ = 15f;
	/// <summary>
	/// Torque acceleration FixedUpdate uses to turn the car's right axis back toward world right.
	/// </summary>
	public float stabForce = 60;
	/// <summary>
	/// Spring that returns visShakeTransform's Euler angles to zero after ImpulsePseudoBody kicks
	/// them.
	/// </summary>
	public SpringParams visShakeParams = new SpringParams(100, 0.2f);
	/// <summary>
	/// Strength of a visual shake kick, random forward share of its direction, and the minimum
	/// spacing in seconds between kicks.
	/// </summary>
	public float shootShakeImpulse = 7f;
	public float shootShakeVariability = 0.5f;
	public float shootShakeDelay = 0.2f;
	public float collisionShakeCoeff = 0.5f;

	[HideInInspector]
	public float distance = 10f;
	/// <summary>
	/// Nitro left, from 0 to max_nitro. Nitro burns it, and checkpoints and the nitro tutorial top
	/// it up.
	/// </summary>
	float nitro = 0;
	/// <summary>
	/// Low-fuel state and the clock that drives the blinking fuel icon.
	/// </summary>
	bool is_low_fuel = false;
	float low_fuel_timer = 0;
	int current_checkpoint = 0;
	/// <summary>
	/// Finish stores the race time here in hundredths of a second.
	/// </summary>
	int race_time = 0;
	/// <summary>
	/// Points scored this run. Finish turns them into coins and a saved score.
	/// </summary>
	int points = 0;

	public Transform mytrans;
	public Rigidbody rig;
	public AudioSource myaudio;
	/// <summary>
	/// Time with throttle held, compared by Controls with total gameplay time for the save-fuel
	/// window.
	/// </summary>
	float accel_timer;
	bool is_already_check_accel;
	/// <summary>
	/// Set in Start on levels 1 and 2 while they have no saved points. CheckItemsUpgrades clears it
	/// for a car without full fuel.
	/// </summary>
	bool is_need_check_accel;
	float steer;
	/// <summary>
	/// Distance past level_length that the finish camera drifts to; LateUpdate uses 17 on one
	/// survival level.
	/// </summary>
	float additional_lenght_z = 11;
	/// <summary>
	/// Extra camera distance at the finish. The space rocket finish sets it to 4.5.
	/// </summary>
	float additional_finish_max_dist = 0;
	[SerializeField]
	SerializableSprings.SpringDirVec3 stabSpring;
	public float _y;
	public float _z;

	/// <summary>
	/// True while CameraShake drives the camera, which stops LateUpdate from placing it.
	/// </summary>
	bool isShake = false;

	/// <summary>
	/// Level task targets and this run's counts. They appear on the results window and are saved as
	/// tasks and achievements.
	/// </summary>
	int count_all_zombie_on_level = 0;
	int count_all_pumkpins_on_level = 0;
	int zombies_kill = 0;
	int total_flips = 0;
	int birds_kill = 0;
	int pumpkins_kill = 0;


	/// <summary>
	/// One entry per driven collider, FR, FL, BR and BL first. Entries 0 and 2 are the ones checked
	/// for floor contact and dust.
	/// </summary>
	protected WheelData[] wheels;

	Vector3 newPos;

	/// <summary>
	/// Time of the last hard suspension compression. HandleMotor updates it at most once every 0.5
	/// seconds.
	/// </summary>
	public float last_time_suspension;

	/// <summary>
	/// Chain count of airborne zombie kills made within 0.5 seconds of each other.
	/// </summary>
	int stuntman_count = 0;
	float stuntman_last_time = 0;
	/// <summary>
	/// Cooldown deadlines for the style and combo voice lines.
	/// </summary>
	float extra_style_last_time = 0;
	int zombie_combo = 0;
	float super_combo_last_time = 0;

	public Weapon weapon_type = Weapon.Gun;
	objDestructorTrail bullet_1;
	objDestructorTrail bullet_2;
	WFX_AutoDestructShuriken bullet_impact_ground;
	/// <summary>
	/// True while Fire runs, so a new shot waits until the last one's effects end.
	/// </summary>
	bool firePressed = false;
	/// <summary>
	/// Set by TutorialShow so the fire button works while the tutorial has stopped time.
	/// </summary>
	bool is_can_fire_in_tutorial = false;
	public ParticleEmitter gun_effect;
	public F3DLightningEasy electro;
	public F3DLightningEasy fire_laser;
	Transform gun_effect_trans;
	public GameObject gun_go;
	public GameObject gun_go_2;

	int gun_ammo = 0;

	/// <summary>
	/// Keeps the ammo label in step with the count on every change, but only while Menu.I exists.
	/// </summary>
	int GunAmmo
	{
		get{
			return gun_ammo;
		}
		set{
			gun_ammo = value;
			if (Menu.I != null) {
				Menu.I.gun_ammo_label.text = gun_ammo.ToString ();
			}
		}
	}

	/// <summary>
	/// True when the gun upgrade level is above 0. It enables firing and the gun tutorial pages.
	/// </summary>
	bool is_gun = false;


	public GameObject nitro_go;
	public Transform nitro_propeller;
	/// <summary>
	/// Propeller spin. Nitro sets it to 2000 and Update eases it back toward 0.
	/// </summary>
	float nitro_propeller_speed;
	public ParticleSystem[] nitro_effects_new;
	/// <summary>
	/// Lifetime of the first nitro particle system, the base that Nitro flickers around by ±10%.
	/// </summary>
	float nitro_effect_start_lifetime;
	bool is_nitro;
	/// <summary>
	/// Nitro effect states: effect playing, fading out after release, and vibration already stopped
	/// for this fade.
	/// </summary>
	bool is_nitro_effect;
	bool is_nitro_effect_fade_off;
	bool is_nitro_vibro_already_off;
	/// <summary>
	/// Next time Nitro may restart the nitro vibration, 9 seconds after the last start.
	/// </summary>
	float nitro_vibro_timer;
	float nitro_last_time_use;

	public GameObject armor_go;
	public Transform armor_rotate;
	public Vector3 armor_rotate_axis;	
	bool is_armor;

	/// <summary>
	/// Effect instances made once per run and reused, so hits do not create new objects.
	/// </summary>
	Transform instance_expl_big;
	WFX_AutoDestructShuriken instance_expl_fast_small;
	WFX_AutoDestructShuriken instance_expl_fast_big;
	WFX_AutoDestructShuriken[] instance_expl_plus_small;
	WFX_AutoDestructShuriken[] instance_expl_plus_big;
	GameObject[] zombies_parts_instances;
	GameObject water_splash;
	GameObject pumpkin_crush_instance;


	/// <summary>
	/// Dust systems on the front and back wheels, with their emission modules cached for switching
	/// on and off.
	/// </summary>
	ParticleSystem	instance_dust_front;
	ParticleSystem.EmissionModule instance_dust_front_emission;
	ParticleSystem	instance_dust_back;
	ParticleSystem.EmissionModule instance_dust_back_emission;
	public ParticleSystem	smoke_new;
    public ParticleSystem.EmissionModule smoke_new_emission;
	public GameObject smoke_damage_low_hp;
	public ParticleSystem	blood_particle;
	public SpriteSheetAnimation[] blood_small_instances;
	public SpriteSheetAnimation blood_big_instance;

	public GameObject[] lamps_objects;


	public Material body_material;
	public Color color_body_garage;
	public Color color_body_game;

	/// <summary>
	/// Set by DestroyWheels. It blocks steering, the motor, dust and flip scoring until ReviveCar
	/// clears it.
	/// </summary>
	bool is_destroyed_wheels = false;

	/// <summary>
	/// Angle in degrees, 0 to 180, between world forward and the car's forward, refreshed each
	/// FixedUpdate. Values near 180 mean the car is upside down.
	/// </summary>
	float angle_forward = 0;
	/// <summary>
	/// Flip tracking: which way a flip began, and flips completed in the air but not yet scored.
	/// </summary>
	public FlipType flip_step = 0;
	public int flips_temp = 0;
	float start_time = 0;
	float finish_time = 0;
	/// <summary>
	/// Deadline for the too-slow check. A value of 0 or a past time means the check is not armed,
	/// and -1 means it already ended the run.
	/// </summary>
	float too_slow_time = 0;
	bool is_too_slow_hint_active = false;
	/// <summary>
	/// Set by a crash. It is counted as an achievement in Finish and stops the car once in Update.
	/// </summary>
	bool is_gameover_with_crush = false;
	bool is_gameover_with_crush_add_force = false;
	bool is_show_results_window = false;
	/// <summary>
	/// Trigger of the "finish" object. Its z also sets level_length, the track length used for
	/// progress and distances.
	/// </summary>
	Collider finish_collider;
	int level_length;
	/// <summary>
	/// Furthest z the car reached before game over.
	/// </summary>
	float car_real_distance;
	/// <summary>
	/// Survival levels show distance instead of points in the coins label.
	/// </summary>
	bool is_show_surv_distance = false;
	/// <summary>
	/// Car 2 on a transport level. It swaps colliders, carries canisters and has no nitro.
	/// </summary>
	bool is_transport_mode = false;

	/// <summary>
	/// ReplayRecord state: time of the last recorded sample, and the z of that sample, which stops
	/// recording past the finish.
	/// </summary>
	float last_time_car_path_record = 0;
	int start_counter_last_value = 0;
	float last_recorded_pos_z = 0;

	public Transform visShakeTransform;
	private ReadySprings.SpringFloat posStabSpring;
	private ReadySprings.SpringDirVec3 rotStabSpring;
	private ReadySprings.SpringAngVec3 visShakeSpring;
	float lastShootShakeT = 0;

	public Texture2D[] decals_textures;
	public Decal[] decals;

	/// <summary>
	/// Set in DestroyWheels when a revive may be offered. It makes ExplForce throw clones instead
	/// of the real parts.
	/// </summary>
	bool is_revive_available = false;
	/// <summary>
	/// Time at which the revive window gives up, 9 seconds after it opens.
	/// </summary>
	float revive_timer = 0;
	/// <summary>
	/// Pumpkin transforms gathered on halloween levels for the magnet.
	/// </summary>
	Transform[] pumpkins_trans;
	GameObject magnet_effect_instance;
	Transform magnet_effect_trans;
	ParticleSystem.EmissionModule magnet_effect_emission;
	/// <summary>
	/// The magnet effect emits until this time, which is pushed 0.35 seconds ahead on each frame a
	/// visible pumpkin is in range.
	/// </summary>
	float magnet_timer = 0;
	public float magnet_delta_y;
	public float magnet_delta_z;
	public float magnet_delta_dist;
	public Transform damage_label_pivot;

	/// <summary>
	/// Collider sets and door objects that InitTransportMode swaps between the normal and transport
	/// shapes.
	/// </summary>
	public GameObject[] colliders_normal;
	public GameObject[] colliders_transport;
	public GameObject slogger_door_open;
	public GameObject slogger_door_close;

	/// <summary>
	/// Pairs a visual wheel with its generated collider. startPos is the collider's local position
	/// at creation, which HandleMotor uses as the top limit and rest height of the visual wheel.
	/// floorcontact and need_dust are rewritten every physics step.
	/// </summary>
	[System.Serializable]
	public class WheelData
	{
		public Transform transform;
		public GameObject go;
		public WheelCollider col;
		public Transform col_transform;
		public Vector3 startPos;
		public float rotation;
		public JWheelType wheeltype;
		public bool floorcontact;
		public bool need_dust;
	}

	private void Awake()
	{
		// Build index 2 is taken as the garage scene, which skips gameplay setup throughout the
		// class.
		Menu.is_garage = SceneManager.GetActiveScene().buildIndex == 2;

		// A second car in a race scene becomes a ghost only in ghost or multiplayer play;
		// otherwise Awake returns before any setup.
		if (CarController.I != null && !Menu.is_garage) {
			if (!is_play_with_ghost && !is_multiplayer) {
				return;
			}
			ActivateGhost();
		}else{
			// The first car becomes CarController.I and caches its components. The springs are
			// built here because FixedUpdate updates them every step.
			I = this;
			mytrans = this.transform;
			rig = this.GetComponent<Rigidbody>();
			myaudio = this.GetComponent<AudioSource>();
			MoveBackground.SetTargetTransform(mytrans);

			posStabSpring = new ReadySprings.SpringFloat();
            posStabSpring.SetParams(posStabParams);

			rotStabSpring = new ReadySprings.SpringDirVec3();
            rotStabSpring.SetParams(rotStabParams);

			visShakeSpring = new ReadySprings.SpringAngVec3();
			visShakeSpring.SetParams(visShakeParams);
			visShakeSpring.radianOutput = false;

			maxAngZ = Mathf.Cos(maxAngZ*Mathf.Deg2Rad);
		}
        // Cleared so that the first empty-tank stop of a run offers the add-fuel revive.
        isShowAddFuel = false;
	}

	/// <summary>
	/// Builds a WheelCollider on its own child object for one visual wheel and records the pairing
	/// for HandleMotor. It throws if the wheel transform was never assigned.
	/// </summary>
	WheelData SetWheelParams(Transform wheel, JWheelType wheeltype)
	{
		if(wheel == null)
			throw new System.Exception("wheel not connected to script!");

		WheelData wheelData = new WheelData();

		wheel.gameObject.layer = (int)Physics_layers.wheel;
		// The collider lives on a new child of the car on the wheel layer, half the suspension
		// travel above the visual wheel.
		GameObject wheelGO = new GameObject("WheelCollider" + wheel.name);
		wheelGO.layer = (int)Physics_layers.wheel;
		wheelGO.transform.SetParent(mytrans);
		wheelGO.transform.position = wheel.position + mytrans.up * suspensionDistance/2;

		WheelCollider wheelCollider = (WheelCollider)wheelGO.AddComponent(typeof(WheelCollider));
		// A tiny nonzero motor torque is set at creation; HandleMotor replaces it on every physics
		// step.
		wheelCollider.motorTorque = 1e-05f;

		wheelData.transform = wheel;
		wheelData.go = wheelGO;
		wheelData.col = wheelCollider;
		wheelData.col_transform = wheelCollider.transform;
		// Local rest position later used by HandleMotor to cap and reset the visual wheel height.
		wheelData.startPos = wheelGO.transform.localPosition;
		wheelData.wheeltype = wheeltype;
		// WheelFrictionCurve is a struct, so it is copied, edited and assigned back. Only the
		// forward stiffness changes.
		WheelFrictionCurve wheelFrictionCurve = wheelCollider.forwardFriction;
		wheelFrictionCurve.stiffness = stiffness;
		wheelCollider.forwardFriction = wheelFrictionCurve;

		return wheelData;
	}
    	
    /// <summary>
    /// Set to the first car by Awake; a ghost car never assigns it.
    /// </summary>
    public static CarController I;
	/// <summary>
	/// isShowAddFuel records that the empty-tank revive was already offered, so the next empty-tank
	/// stop calls Finish. isAddFuelState tells ReviveCar whether the pending revive refuels or
	/// clears nearby bombs after a crash.
	/// </summary>
	bool isShowAddFuel;
	bool isAddFuelState;

	public float CurrentSpeed
    {
        // Rigidbody speed times 3.6, km/h when one unit is a metre. For example, 10 units per
        // second reads 36.
        get { return rig.velocity.magnitude * 3.6f; }
    }

	/// <summary>
	/// Camera distance range used by LateUpdate, and a z offset that LateUpdate and CameraShake
	/// both subtract.
	/// </summary>
	public static float min_dist = 5;
	public static float max_dist = 10.5f;
	public static float camera_z_pos = 0;

	/// <summary>
	/// For an id in [0, texture count), every decal gets that texture, but outside the garage only
	/// the first is shown. An id of -1 hides them all. With saving on, any id below the texture
	/// count is stored and the shop refreshed, even one that changed nothing on screen.
	/// </summary>
	public void SetDecal(int id, bool isSaveToPlayerPrefs = true)
	{
		if (id < decals_textures.Length && decals.Length > 0) {
			if (id >= 0) {
				for (int i = 0; i < decals.Length; i++) {
					decals [i].materialnew.mainTexture = decals_textures [id];
					decals [i].gameObject.SetActive (i == 0 || Menu.is_garage);
				}
			} else if (id == -1) {
				for (int i = 0; i < decals.Length; i++) {
					decals [i].gameObject.SetActive (false);		
				}
			}
			if (isSaveToPlayerPrefs) {
				Car.SaveDecal (id);
				if (Menu.I != null) {
					Menu.I.RefreshShopItems ();
				}
			}
		}
	}

	private void Start()
	{        
		// Static values outlive scene loads, so each run resets them here. accel starts at -1 so
		// the brakes hold the car until the player starts.
		accel = -1;
		points = 0;
        start_time = 0;

		is_started = false;
		started_pos = Vector3.zero;
		is_gameover = false;
		is_gameover_with_crush = false;
		is_finished = false;
		is_finished_and_stopped = false;
		Menu.is_already_use_rewarded = false;

		// Resets tutorial progress to "none completed" for this run.
		Menu.timer_show_tutorial = 0;
		Menu.last_time_show_tutorial = 0;
		Menu.last_completed_tutorial_index = -1;
		Menu.auto_tutorial_index = Menu.last_completed_tutorial_index;
		stabSpring.dampingRatio = 0.8f;

		if (smoke_new != null) {
			smoke_new_emission = smoke_new.emission;
		}

		if(smoke_damage_low_hp != null){
			smoke_damage_low_hp.SetActive(false);
		}

		// In the editor with no Main.I, the "_MainData" resource is loaded and an AudioListener is
		// added to the car.
		if (Application.isEditor && Main.I == null) {
			Instantiate (Resources.Load ("_MainData"));
			gameObject.AddComponent<AudioListener> ();
		}


		// Without Main.I the car destroys itself. Destroy takes effect after the frame, so the
		// rest of Start still runs.
		if (Main.I == null) {
			Main.DebugLogError ("Не удалось найти главный скрипт!");
			Destroy (gameObject);
		}

		// The projector is only made above the lowest graphics quality. Any failure is caught and
		// logged so the rest of Start still runs.
		if ((int)Main.GraphicsQuality > 0) {
			try{
				GameObject projector = Instantiate (Main.I.projector);
				Main.instance_projector = projector.transform;
				UpdateProjector ();
				Projector p = projector.GetComponent<Projector>();
				if(p != null){
					p.fieldOfView = projector_FOV;
					p.aspectRatio = projector_aspect;
					p.enabled = true;
				}
			}catch{
				Main.DebugLogError ("projector failed.");
			}
		}



		RaycastHit hit; 

		// Casts a ray 2 units down onto the floor. A hit below y = -0.29 lowers the car by the
		// difference: a hit at -0.5 moves it down 0.21, and a hit at or above -0.29 leaves the
		// height alone. The car is turned to the floor normal only when that turn's x Euler angle
		// exceeds 1 degree.
		if (Physics.Raycast(mytrans.position, -mytrans.up, out hit, 2f, 1<<(int)Physics_layers.floor)) {
			float y = -0.29f;
			Vector3 target_pos = mytrans.position;
			target_pos.y = mytrans.position.y + ((hit.point.y >= y ) ? 0 : hit.point.y - y);
			mytrans.position = target_pos; 

			Quaternion slopeAngle = Quaternion.FromToRotation(mytrans.up, hit.normal);
			if(slopeAngle.eulerAngles.x > 1){
				mytrans.rotation = slopeAngle;
			}
		}

		camera_main = Camera.main;



		if (camera_main != null) {
			// In the garage camtrans keeps its inspector value, so LateUpdate only moves what was
			// assigned there.
			if(!Menu.is_garage){
				camtrans = camera_main.transform;
			}
			VintageFast vf = camera_main.GetComponent<VintageFast> ();
			if (vf != null) {
				vf.enabled = (Main.GraphicsQuality == GFX.ULTRA);
			}
		}



		// Car 2 on a transport level runs transport mode and starts holding all 3 canisters.
		if (Main.current_car_id == 2 && Main.current_level != null && Main.current_level.is_transport) {
			is_transport_mode = true;
			fuel_canister_count = fuel_canister_count_max;
		}


		if (!Menu.is_garage) {

			// Fuel.I is disabled for the race; Finish enables it again before the results window.
			if (Fuel.I != null) {
				Fuel.I.enabled = false;
			}

			// Keeps the inspector health so survival checkpoints can restore it.
			start_health = health;


			CarDamage(0);
			if (splatter_bonus_speed == 0) {
				splatter_bonus_speed = max_speed;
			}



			// A car placed beyond z = 5 is not recorded as a ghost, and FixedUpdate's z pinning
			// does not apply to it.
			if(mytrans.position.z > 5){
				is_record_path = false;
			}


			// Clears the shared path list so ReplayRecord starts a fresh path for this run.
			SplineController.path_recording.Clear ();

			if (Menu.I != null && Main.current_level != null) {

				Menu.I.coins_label_gameplay.tm.text = "0";

				Menu.I.fuel_icon.material = Main.I.gameplay_gui_default;



				// HUD mode: survival shows a distance counter, transport shows canisters, and
				// other levels show the cup icon and progress bar.
				is_show_surv_distance = Main.current_level.is_survive;
				Menu.I.car_progress_block.SetActive(!is_show_surv_distance);
				Menu.I.header_cup_icon.SetActive(!is_show_surv_distance && !is_transport_mode);
				Menu.I.header_wheel_icon.SetActive(is_show_surv_distance);
				Menu.I.header_canister_icon.SetActive(is_transport_mode);

				CheckTiltControls ();

				// The save-fuel check runs only on levels 1 and 2 while they have no saved points.
				if (Main.current_level.id >= 1 && Main.current_level.id <= 2 && Main.current_level.current_points == 0) {
					is_need_check_accel = true;
				}

				if (!Application.isEditor && TouchSense.is_vibro_enabled) {
					TouchSense touchSense = TouchSense.instance;
				}
			}

			// Lamp objects are always destroyed in races; in the garage they are destroyed only at
			// the lowest graphics quality.
			foreach (GameObject go in lamps_objects) {
				Destroy (go);
			}

			if (nitro_effects_new != null && nitro_effects_new.Length > 0) {
				nitro_effect_start_lifetime = nitro_effects_new [0].startLifetime;
			}

			if (body_material != null) {
				body_material.color = color_body_game;
			}





			// Effect pools are made once per run, and later hits reuse them.
			BloodInit ();
			ExplosionsInit ();

			ZombiePartsInit ();

			// The pumpkin crush prefab is only loaded in scenes whose name contains "halloween".
			if(SceneManager.GetActiveScene().name.Contains("halloween")){
				PumpkinCrushInit ();
			}

			if(!Main.isSound){
                myaudio.Pause();
            }else if (!myaudio.isPlaying)
            {
                myaudio.Play();
            }

			GameObject fin = GameObject.Find ("finish");
			if (fin) {
				finish_collider = fin.GetComponent<Collider> ();
				level_length = (int)fin.transform.position.z;
			}
			// At the lowest graphics quality, hand-made forest and winter levels remove every
			// child of the main camera.
			if ((int)Main.GraphicsQuality == 0) {
				if (camera_main != null) {
					if (Main.current_level != null) {
						if (!Main.current_level.is_random_lvl) {
							if (Main.current_level.lvl_setting == LvlSetting.LVL_FOREST || Main.current_level.lvl_setting == LvlSetting.LVL_WINTER) {
								foreach (Transform tr in camera_main.transform) {
									Destroy (tr.gameObject);
								}
							}
						}
					}
				}
			}

			// Hand-made levels read the ZombiesKill and PumpkinsKill task targets for the results
			// "killed/total" text; random levels take the zombie total from EndlessLevel.
			if(Main.current_level != null){
				if (!Main.current_level.is_random_lvl) {
					if (Main.current_level.tasks.Length > 0) {
						for (int i = 0; i < Main.current_level.tasks.Length; i++) {
							if (Main.current_level.tasks [i].type == TaskType.ZombiesKill) {
								count_all_zombie_on_level = Main.current_level.tasks [i].count;
							} else if (Main.current_level.tasks [i].type == TaskType.PumpkinsKill) {
								count_all_pumkpins_on_level = Main.current_level.tasks [i].count;
							}
						}
					}
				} else {
					count_all_zombie_on_level = EndlessLevel.count_all_zombies;
				}

				if (Main.current_level.is_halloween) {

					if (Main.I != null) {
						if (Menu.is_magnet_pumpkins) {
							magnet_effect_instance = Instantiate (Main.I.magnet_effect, mytrans);
							magnet_effect_trans = magnet_effect_instance.transform;
							magnet_effect_trans.localPosition = new Vector3 (0, magnet_delta_y, magnet_delta_z);
							magnet_effect_emission = magnet_effect_instance.GetComponent<ParticleSystem> ().emission;
						}

						// All "pumpkin"-tagged objects are gathered once. Killed ones compare
						// equal to null afterward, and PumpkinsMagnet skips them.
						GameObject[] go = GameObject.FindGameObjectsWithTag ("pumpkin");
						pumpkins_trans = new Transform[go.Length];

						for (int i = 0; i < go.Length; i++) {
							pumpkins_trans [i] = go [i].transform;
						}



					}
				}
			}

			if(Menu.I != null){



				foreach (HelpItem hi in Menu.I.help_items) {
					if (hi.arrow_go != null) {
						hi.arrow_go.SetActive (false);
					}
				}

				// The second intro shows only for car 0 on level 1 with no saved distance.
				if (Menu.is_show_intro_2 && Main.current_car_id == 0 && Main.current_level != null && Main.current_level.id == 1 && Main.current_level.GetDistance () == 0) {
					Menu.I.w_intro_2.Show (false);
				}




				// On level 0 with no tutorial page completed, the first help page opens at once.
				if (Menu.I != null && Menu.last_completed_tutorial_index < Menu.I.help_items.Length && Menu.last_completed_tutorial_index < 0) {
					if (Main.current_level != null && Main.current_level.id == 0) {
						Menu.I.ShowHelp (0, true);
					}
				}
			}
		} else {
			if (body_material != null) {
				body_material.color = color_body_garage;
			}

			if ((int)Main.GraphicsQuality == 0) {
				foreach (GameObject go in lamps_objects) {
					Destroy(go);
				}
			}
		}


		// Must run before the first Update or FixedUpdate, since WheelsInit, reached through it,
		// creates the wheels array they read.
		CheckItemsUpgrades();

		// The shift is added to the Rigidbody's current center of mass. Angular speed is capped at
		// 3 radians per second.
		rig.centerOfMass += shiftCentre;
		rig.maxAngularVelocity = 3;
	}
    /// <summary>
    /// Applies every upgrade level to this car: fuel, gun, nitro, armor, wheels and decal. It also
    /// lays out the HUD bars, then adds wheel dust and transport colliders.
    /// </summary>
    void CheckItemsUpgrades()
    {
        // Without upgrade data, only the editor gets a test loadout: full fuel, top wheels, full
        // nitro, 45 rounds and armor.
        if (Menu.I == null || Menu.I.shop_items.Length == 0) {
			Main.DebugLogError("Улучшение не инициализированы");
			if (Application.isEditor) {
				fuel = max_fuel;
				stiffness = 1.7f;
				torque = torque * 1.05f;

				nitro = max_nitro;
				is_nitro = true;

				GunAmmo = 45;
				is_gun = true;
				WeaponBulletInit ();    
                is_armor = true;

				int wheel = 2;
				WheelsInit(wheel);
			}
        }
        else
        {

			int current_id = Car.GetCurrentDecal (-1);

			// Layout arithmetic: indicators_block_y ends at -1.28, which puts the fuel block at
			// -1.93 and the nitro block at -2.59.
			float step = 0.65f;

			float indicators_block_y = -1.83f;
			indicators_block_y += step - 0.1f;


			foreach (ShopItem item in Menu.I.shop_items) {
				string buy_button_name = item.buy_button.name;
				int lvl = item.CurrentLvl (-1);
                // Car 9 gets every non-decal upgrade at its maximum level.
                if (!item.is_decal && Main.current_car_id == 9)
                {
                    lvl = item.MaxLvl();
                }


				// The saved decal is applied without saving again, but only when its level is 1 or
				// it is decal -1.
				if (item.is_decal && current_id == item.decal_id) {
					if ((lvl == 1 || item.decal_id == -1) ) {
						SetDecal (item.decal_id, false);
					}
				}



				switch (buy_button_name) {
				//FUEL
				case "fuel":
					// On ghost-playable levels raced with a car whose id is not the level id minus
					// 1, max fuel drops to 80% for cars 0, 1, 2, 4 and 5 and to 90% for the
					// others, and the run is not recorded.
					if (Main.current_level != null && Main.current_car_id != Main.current_level.id - 1 && Main.current_level.is_playable_with_ghost) {
						if (Main.current_car_id == 4 || Main.current_car_id == 5 || Main.current_car_id == 1 || Main.current_car_id == 2 || Main.current_car_id == 0) {
							max_fuel *= 0.8f;
						} else {
							max_fuel *= 0.9f;
						}
						is_record_path = false;
					}

					// Each level gives 21% of the fuel range, and the top level gives 100%. For
					// example, level 2 below max on a range of 0 to 100 gives 42.
					float percent_fuel = 21 * lvl;
					if (lvl == item.MaxLvl ()) {
						percent_fuel = 100;
					}

					fuel = Mathf.Lerp (min_fuel, max_fuel, percent_fuel / 100f);

					// A car without full fuel is neither recorded as a ghost nor checked for
					// throttle overuse.
					if (lvl < item.MaxLvl ()) {
						is_record_path = false;
						is_need_check_accel = false;
					}




					Menu.I.hp_block.gameObject.SetActive (false);

					Vector3 pos = Menu.I.fuel_block.localPosition;
					pos.y = indicators_block_y - step;
					Menu.I.fuel_block.localPosition = pos;
					break;
				//GUN
				case "gun":
					if (gun_go != null) {
						is_gun = (lvl > 0);
						gun_go.SetActive (is_gun);
						if (gun_go_2 != null) {
							gun_go_2.SetActive (is_gun);
						}
						if (is_gun && !Menu.is_garage) {



							WeaponBulletInit ();

							if (damage_label_pivot != null) {
								if (Main.current_car_id == 2 || Main.current_car_id == 5) {
									damage_label_pivot.position += Vector3.up * 0.25f;
								}
							}
						}

						// Ammo runs from 10 at level 0 to max_ammo at level 3. With 40, level 1
						// gives 20 and level 2 gives 30.
						GunAmmo = (int)Mathf.Lerp (10, max_ammo, lvl / 3f);

						if (Menu.I != null) {
							Menu.I.butt_fire.trans.gameObject.SetActive (is_gun);
							Menu.I.ammo_icon_go.SetActive (is_gun);

							bool is_active = false;
							foreach (ShopItem st in Menu.I.shop_items) {
								if (st.buy_button.name == "nit") {
									int lvl_second = st.CurrentLvl (-1);
									if (Main.current_car_id == 9) {
										lvl_second = st.MaxLvl ();
									}
									if (lvl_second > 0 && !is_transport_mode) {
										is_active = true;
									}
								}
							}
						}

					}
					break;
				//NITRO
				case "nit":
					if (nitro_go != null) {
						// A car with neither nitro particles nor a propeller skips the rest,
						// leaving is_nitro false.
						if (nitro_effects_new.Length == 0 && nitro_propeller == null) {
							break;
						}

						if (Main.current_level != null && Main.current_level.is_playable_with_ghost) {
							if (Main.current_car_id == 1 && Main.current_level.id != 2) {
								nitro_power--;
							} else if (Main.current_car_id == 2 && Main.current_level.id != 3) {
								nitro_power--;
							}
						}

						// Transport mode never gets nitro. The amount follows the level: level 1
						// of 3 gives 2000 of 6000.
						is_nitro = (lvl > 0 && !is_transport_mode);
						nitro_go.SetActive (is_nitro);
						nitro = Mathf.Lerp (0, max_nitro, (float)lvl / item.MaxLvl ());

						if (Menu.I && !Menu.is_garage) {
							foreach (GameObject go in Menu.I.nitro_panels_go) {
								go.SetActive (is_nitro);
							}
							Menu.I.butt_nitro.trans.gameObject.SetActive (is_nitro);
						}

						// On 7-wheel cars the seventh object gives way to the nitro gear.
						if (is_nitro && wheel_low.Length == 7) {
							wheel_low [6].SetActive (false);
							wheel_middle [6].SetActive (false);
							wheel_top [6].SetActive (false);
						}



						// Moves the nitro bar one slot below the fuel bar.
						pos = Menu.I.nitro_block.localPosition;
						pos.y = indicators_block_y - step * 2 - 0.01f;
						Menu.I.nitro_block.localPosition = pos;
					}
					break;
				//ARMOR
				case "arm":
					if (armor_go != null) {
						is_armor = (lvl > 0);
						armor_go.SetActive (is_armor);		
					}
					break;
				//WHEELS
				case "wh":
					// Wheels are only built when all three sets exist and have the same length.
					if (wheel_low.Length > 0 && wheel_low.Length == wheel_middle.Length && wheel_middle.Length == wheel_top.Length) {
						WheelsInit (lvl);
					} else {
						Main.DebugLogError ("Wheels error 1.");
					}
					break;
				}

			}
        }

		// Dust is added above the lowest graphics quality, on the FR and BR wheels only.
		if ((int)Main.GraphicsQuality > 0) {
			instance_dust_front = InstanceDust (wheelFR, true);
			instance_dust_back = InstanceDust (wheelBR, false);

			if (instance_dust_front != null) {
				instance_dust_front_emission = instance_dust_front.emission;
			}
			if (instance_dust_back != null) {
				instance_dust_back_emission = instance_dust_back.emission;
			}
		}
		InitTransportMode();


		Main.DebugLog ("Car stats. Fuel = " + fuel + ", stiffness = " + stiffness + ", torque = " + torque);
    }

	/// <summary>
	/// Level 1 uses the middle set with torque ×1.025 and stiffness 1.2, and level 2 the top set
	/// with ×1.05 and 1.7. Any other level keeps the low set and the inspector values. A torque of
	/// 560 becomes 574 or 588.
	/// </summary>
	void WheelsInit(int current_lvl){
		GameObject[] wheel_active = wheel_low;
		switch (current_lvl) {
		case 1:
			torque = torque * 1.025f;
			stiffness = 1.2f;
			wheel_active = wheel_middle;
			break;
		case 2:
			stiffness = 1.7f;			
			torque = torque * 1.05f;
			wheel_active = wheel_top;
			break;
		}

		// Fixed index roles inside each set: 0 FR, 1 FL, 2 BR, 3 BL, and on 7-element sets 4 and 5
		// are the middle pair.
		wheelFR = wheel_active [0].transform;
		wheelFL = wheel_active [1].transform;
		wheelBR = wheel_active [2].transform;
		wheelBL = wheel_active [3].transform;
		if (wheel_low.Length == 7) {
			wheelBR2 = wheel_active [4].transform;
			wheelBL2 = wheel_active [5].transform;
		}

		// Every set is hidden and the chosen one shown, except its seventh object while nitro is
		// fitted. Car 2 in transport mode also hides index 4 of every set.
		for (int i = 0; i < wheel_active.Length; i++) {
			wheel_low [i].SetActive (false);
			wheel_middle [i].SetActive (false);
			wheel_top [i].SetActive (false);

			if (wheel_active.Length == 7 && i == 6 && is_nitro) {
				wheel_active [i].SetActive (false);
			} else {
				wheel_active [i].SetActive (true);
			}

			if (i == 4 && Main.current_car_id == 2 && Main.current_level != null && Main.current_level.is_transport) {
				wheel_low [i].SetActive (false);
				wheel_middle [i].SetActive (false);
				wheel_top [i].SetActive (false);
			}
		}

		// With fewer than 4 wheels the error is logged and no colliders are built.
		if (wheel_low.Length < 4) {
			Main.DebugLogError ("Wheels error 2");
		} else {
			// Five-element sets drive 4 colliders and seven-element sets drive 6; the extra
			// element is decoration.
			wheels_count = wheel_low.Length;
			if (wheels_count == 5) {
				wheels_count = 4;
			}

			if (wheels_count == 7) {
				wheels_count = 6;
			}
			wheels = new WheelData[wheels_count];
			wheels[0] = SetWheelParams(wheelFR, JWheelType.Front);
			wheels[1] = SetWheelParams(wheelFL, JWheelType.Front);
			wheels[2] = SetWheelParams(wheelBR, JWheelType.Back);
			wheels[3] = SetWheelParams(wheelBL, JWheelType.Back);
			if (wheels_count == 6) {
				wheels[4] = SetWheelParams(wheelBR2, JWheelType.Middle);
				wheels[5] = SetWheelParams(wheelBL2, JWheelType.Middle);
			}

	        // In the garage the car drops by the difference in suspension travel: 0.2 against a
	        // garage value of 0.1 lowers it by 0.1.
	        if (Menu.is_garage && suspensionDistanceGarage != 0)
	        {
	            Vector3 newpos = mytrans.position;
	            float shaifPositionY = suspensionDistance - suspensionDistanceGarage;
	            newpos.y -= shaifPositionY;
	            mytrans.position = newpos;
	            suspensionDistance = suspensionDistanceGarage;
	        }

	        foreach (WheelData wheeldata in wheels)
	        {
	            WheelCollider wheelCollider = wheeldata.col;
	            wheelCollider.suspensionDistance = suspensionDistance;
	            // JointSpring is a struct, so it is edited as a copy and assigned back.
	            JointSpring suspension = wheelCollider.suspensionSpring;
	            suspension.spring = springs;
	            suspension.damper = dampers;
	            wheelCollider.suspensionSpring = suspension;
	            wheelCollider.radius = wheelRadius;
	            wheelCollider.mass = wheelWeight;
	        }

			// In the garage, wheels are placed on the floor by raycast because there is no
			// driving.
			if (Menu.is_garage) {
				UpdateSuspensionGarage ();
			}
		}
	}

	/// <summary>
	/// Spawns a dust particle system beside the given wheel, below it by a full radius for the
	/// front wheel or two thirds of a radius for the back. It tints the dust to the level's setting
	/// and returns null after any exception, a case the callers check.
	/// </summary>
	ParticleSystem InstanceDust(Transform wheel_target, bool is_front){
		Transform dust_trans;
		try {
			GameObject dust_go = Instantiate (Main.I.wheels_dust);
			dust_trans = dust_go.transform;
			dust_trans.position = new Vector3 (wheel_target.position.x + wheelRadius / 2, wheel_target.position.y - wheelRadius / ((is_front) ? 1f : 1.5f), wheel_target.position.z + 0.1f);
			dust_go.transform.SetParent (mytrans);
			ParticleSystem ps = dust_go.GetComponent<ParticleSystem> ();

			if (Main.current_level != null && Main.I != null) {
				// Random levels pick their setting through GetRandomSetting. Settings not listed
				// keep the prefab's color.
				switch (Main.current_level.is_random_lvl ? Main.current_level.GetRandomSetting () : (int)Main.current_level.lvl_setting) {
				case (int)LvlSetting.LVL_DESERT:
				case (int)LvlSetting.LVL_FOREST:
					ps.startColor = Main.I.color_desert_and_forest;
					break;
				case (int)LvlSetting.LVL_CITY:
					ps.startColor = Main.I.color_city;
					break;
				case (int)LvlSetting.LVL_WINTER:
					ps.startColor = Main.I.color_winter;
					break;
				}
			}

			return ps;
		} catch {
			Main.DebugLogError ("Dust is crashed");
			return null;
		}
	}
    
	/// <summary>
	/// Shows the tilt buttons when tilt-by-buttons is on and moves the fire button and its touch
	/// box to fit: higher and shorter with the tilt buttons, lower and taller without them.
	/// </summary>
	public void CheckTiltControls(){
		if (Menu.I != null) {
			Menu.I.butt_tilt_left.trans.gameObject.SetActive (Main.isTiltWithButtons);
			Menu.I.butt_tilt_right.trans.gameObject.SetActive (Main.isTiltWithButtons);

			ScreenPoser sp = Menu.I.butt_fire.trans.GetComponent<ScreenPoser> ();
			BoxCollider bc = Menu.I.butt_fire.col as BoxCollider;
			if (sp != null && bc != null) {
				if (Main.isTiltWithButtons) {
					sp.margin_top = -3f;
					bc.center = new Vector3 (0.01f, 0.025f, 0);
					bc.size = new Vector3 (0.23f, 0.15f, 0.1f);
				} else {
					sp.margin_top = -1.3f;
					bc.center = new Vector3 (0.01f, 0f, 0);
					bc.size = new Vector3 (0.23f, 0.2f, 0.1f);
				}
				sp.updatePosition ();
			}
		}
	}

	#region CONTROLLS
	/// <summary>
	/// Uniform random value in [-1, 1].
	/// </summary>
	float GetRand()
    {
        return Random.value * 2f - 1f;
    }

    /// <summary>
    /// Physics step: pins the car to the start line before the race, keeps it upright and in its
    /// lane, applies steering as pitch torque, adds the nitro push, drives the wheels, and settles
    /// the visual shake.
    /// </summary>
    void FixedUpdate()
    {
		if (!Menu.is_garage) {
			angle_forward = Vector3.Angle (Vector3.forward, mytrans.forward);

			// Before the race, a car below z = 5 is held at z = 0.
			if (!is_started) {
				if (mytrans.position.z < 5) {
					Vector3 pos = mytrans.position;
					pos.z = 0;
					mytrans.position = pos;
				}
			}



			
			// When the right axis leans off world right by more than the angle in maxAngZ, the car
			// is torqued back while its nose is within 40 degrees of world forward. Otherwise its
			// spin about its own forward axis is removed.
			if (!is_gameover && Vector3.Dot (mytrans.right, Vector3.right) < maxAngZ) {
				if(angle_forward < 40){
					rig.AddTorque (Vector3.Cross (mytrans.right, Vector3.right) * stabForce, ForceMode.Acceleration);
				}else{
					rig.angularVelocity -= Vector3.Dot(rig.angularVelocity, mytrans.forward) * mytrans.forward;
				}
			}

			if (!is_destroyed_wheels) {
                // Steering pitches the car about world right. With both tracked wheels grounded,
                // steer 1 and sensitivity 0.1 give 0.033 instead of 0.1 velocity change per step.
                float steer_with_sensetive = (wheels [0].floorcontact && wheels [2].floorcontact) ? steer * steer_sens / 3 : steer * steer_sens;
				rig.AddTorque (Vector3.right * steer_with_sensetive, ForceMode.VelocityChange);
			}

			if (accel > 1f) {
				rig.AddForce (mytrans.forward * nitro_power * 0.75f, ForceMode.Acceleration);
			}
		}

        // Runs in the garage and after game over too, so the visual wheels keep following their
        // colliders.
        HandleMotor(accel);

		// The spring's output is an x step toward 0 that MovePosition applies, keeping the car on
		// the track plane.
		posStabSpring.desValue = 0f;
		rig.MovePosition(rig.position + new Vector3(posStabSpring.Update(rig.position.x), 0, 0));

        float side = Mathf.Sign(Vector3.Dot(mytrans.right, Vector3.right));

        // The target is world right or world left, whichever side the car's right axis already
        // faces. Only the y torque is applied, so this turns the car without touching pitch.
        rotStabSpring.desValue = Vector3.right * side;
		rotStabSpring.currentVel = rig.angularVelocity;
		rig.AddTorque(new Vector3(0f, rotStabSpring.Update(mytrans.right).y, 0), ForceMode.VelocityChange);

        if (visShakeTransform != null)
        {
            // Target zero, so each step eases the shake angles back to rest.
            visShakeSpring.desValue = Vector3.zero;

            visShakeTransform.localEulerAngles += visShakeSpring.Update(visShakeTransform.localEulerAngles);
        }
    }

	/// <summary>
	/// Acos of the dot product gives 0 to 180 degrees. It is negated when the cross product points
	/// along aroundAxis, then wrapped into [0, 360), so a 30-degree turn returns 30 one way and 330
	/// the other. Both directions must be unit length.
	/// </summary>
	float DirsAngle(Vector3 dir0, Vector3 dir1, Vector3 aroundAxis) {
		float sign = Vector3.Dot(aroundAxis, Vector3.Cross(dir0, dir1));

		return (Mathf.Repeat((Mathf.Acos(Vector3.Dot(dir0, dir1))*((sign > 0)?-1:1)) * Mathf.Rad2Deg + 360f, 360f));
	}

	/// <summary>
	/// Adds a sample of the car's height, z and pitch to the shared path at SplineController.smooth
	/// samples per second while the race runs, until the car passes the finish z.
	/// </summary>
	void ReplayRecord ()
	{
		float time_delta = Time.time - last_time_car_path_record;

		if (is_started && last_recorded_pos_z <= level_length 
			&& is_record_path 
			&& time_delta >= 1f / SplineController.smooth) {

			// Keeps the sampling rhythm. If smooth is 10, the interval is 0.1 s, so 0.13 s elapsed
			// back-dates the stamp by 0.03. A gap of 0.5 s or more restarts from now.
			last_time_car_path_record = Time.time - (time_delta >= 0.5f ? 0 : time_delta % (1f / SplineController.smooth));

			float roll_x = DirsAngle(mytrans.forward, Vector3.forward, Vector3.right);	

			// The pitch angle is truncated to a short.
			CarPath cp = new CarPath {
				y = mytrans.position.y,
				z = last_recorded_pos_z = mytrans.position.z,
				a = (short)roll_x,
			};
			SplineController.path_recording.Add (cp);
		}
	}

	/// <summary>
	/// Turns this second car into a visual-only ghost. It removes the script, shows every gadget
	/// and the top wheels, makes the body kinematic, merges the visible meshes into one mesh with
	/// the ghost material, and destroys the original children.
	/// </summary>
	void ActivateGhost(){
		// Destroy takes effect after the frame, so the rest of this method still runs.
		Destroy(this);

		armor_go.SetActive (true);
		nitro_go.SetActive (true);
		gun_go.SetActive (true);
		if (gun_go_2) {
			gun_go_2.SetActive (true);
		}

		foreach (GameObject go in lamps_objects) {
			if (go != null) {
				go.SetActive (false);
			};
		}
		foreach (Decal decal in decals) {
			if (decal != null) {
				decal.gameObject.SetActive (false);
			}
		}

		foreach (GameObject go in wheel_low) {
			if (go != null) {
				go.SetActive (false);
			}
		}
		foreach (GameObject go in wheel_middle) {
			if (go != null) {
				go.SetActive (false);
			}
		}
		// Mirrored top wheels (negative x scale) are unmirrored and turned 180 degrees about world
		// up so they survive the mesh merge facing the same way.
		foreach (GameObject go in wheel_top) {
			if (go != null) {
				Transform tr = go.transform;
				Vector3 scale = tr.localScale;
				if (scale.x < 0) {
					scale.x *= -1;
					tr.localScale = scale;
					tr.Rotate (Vector3.up, 180, Space.World);
				}
				go.SetActive (true);
			}
		}

		GetComponent<Rigidbody>().isKinematic = true;

		// Only ghost play adds a SplineController to follow the recorded path.
		if (is_play_with_ghost) {
			this.gameObject.AddComponent<SplineController> ();
		}

		AudioSource myaudio = this.gameObject.GetComponent<AudioSource> ();
		if (myaudio != null) {
			Destroy (myaudio);
		}



		//COMBINE MESH
		Matrix4x4 myTransform = transform.worldToLocalMatrix;		
		// The counting pass and the filling pass below use the same filter, so both arrays end up
		// exactly full.
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
		int vertexNumber = 0;
		foreach (MeshFilter mf in meshFilters) {
			MeshRenderer mr = mf.GetComponent<MeshRenderer> ();
			if (mr != null && mr.enabled && mr.gameObject.activeInHierarchy) {
				vertexNumber += mf.sharedMesh.subMeshCount;
			} 		
		}	
		// Each active renderer gets one slot for each submesh of its mesh.
		MeshFilter[] mf_arr = new MeshFilter[vertexNumber];
		CombineInstance[] meshesToCombine = new CombineInstance[vertexNumber];

		int counter = 0;

		for (int i = 0; i < meshFilters.Length; i++) {
			MeshRenderer mr = meshFilters [i].GetComponent<MeshRenderer> ();
			if (mr != null && mr.enabled && mr.gameObject.activeInHierarchy) {
				mf_arr[counter] = meshFilters [i];
				counter++;
				for (int j = 1; j < meshFilters [i].sharedMesh.subMeshCount; j++) {
					mf_arr [counter] = meshFilters [i];
					counter++;
				}
			}
		}


		// For a mesh of several submeshes, the inner loop writes each submesh into slot i, then
		// increments i so that the next submesh lands in the next slot. The outer loop's own
		// increment then skips past them all.
		for (int i = 0; i < mf_arr.Length; i++) {
			for (int j = 0; j < mf_arr[i].sharedMesh.subMeshCount; j++) {
				meshesToCombine [i].subMeshIndex = j;
				meshesToCombine [i].mesh = mf_arr [i].sharedMesh;
				// Each part's transform is expressed in the car root's space, so the merged mesh
				// sits where the parts were.
				meshesToCombine [i].transform = myTransform * mf_arr [i].transform.localToWorldMatrix;
				if (j < mf_arr [i].sharedMesh.subMeshCount - 1) {
					i++;
				}
			}
		}

		MeshFilter newFilter = gameObject.AddComponent<MeshFilter>();
		newFilter.mesh = new Mesh();
		// CombineMeshes merges submeshes by default, giving one mesh drawn with one ghost
		// material.
		newFilter.mesh.CombineMeshes(meshesToCombine);

		var newRenderer = gameObject.AddComponent<MeshRenderer>();

		if(newRenderer != null){
			newRenderer.material = Main.I.ghost_car;
		}
		gameObject.SetActive(true);

		// The children are destroyed after this frame, leaving only the combined mesh on the root.
		foreach (Transform child in this.transform)
		{
			Destroy(child.gameObject);
		}

		Vector3 pos = this.transform.position;
		pos.z = 0;
		this.transform.position = pos;
	}

    /// <summary>
    /// Reads this frame's input into steer and accel, handles the on-screen buttons, starts the
    /// race on first throttle, and runs the save-fuel check. It then restores any button that
    /// stayed enlarged without a touch this frame.
    /// </summary>
    void Controls()
    {
		bool is_accel_tap = false;
		bool is_fire_tap = false;
		bool is_nitro_tap = false;
		bool is_pause_tap = false;
		bool is_tilt_left_tap = false;
		bool is_tilt_right_tap = false;

        // During game over steer and accel are left alone, which lets Finish, ReviveWindow and the
        // finish scenes drive the car.
        if (!is_gameover)
        {
            steer = 0;
            accel = 0;
            
            // With both fuel and nitro empty, input is ignored and the car coasts.
            if(fuel > 0 || nitro > 0){

				if (!Menu.is_paused && Menu.timer_show_tutorial <= 0) {


					if (Main.isTouch) {


						// Accelerometer steering has a dead zone of 0.05, is multiplied by 3.2 and
						// clamped to ±1, so a tilt of 0.2 steers 0.64 and 0.4 steers fully.
						if (!Main.isTiltWithButtons) {
							Vector3 acceleration = Input.acceleration;
							float rot = acceleration.x;
							if (rot > 0.05f || rot < -0.05f) {
								steer = rot * 3.2f;
							}
							steer = Mathf.Clamp (steer, -1, 1);
						}

						foreach (Touch touch in Input.touches) {

							RaycastHit hit = new RaycastHit(); 
							// Each touch casts a ray through the menu camera, and the collider it
							// hits decides the button.
							if (Physics.Raycast(Menu.I.cam_menu.ScreenPointToRay(touch.position), out hit, 40, Menu.I.raycastLayers)) {
                                Debug.Log("___________________________________________"+hit.collider);

                                if (hit.collider == Menu.I.butt_accel.col)
                                {
									is_accel_tap = true;

									// Enlarges the button only on the first frame it is held.
									if (!Menu.I.butt_accel.is_tap) {
										ScaleButton (Menu.I.butt_accel);
									}

									// While the nitro button is held, accel is left for Nitro to
									// set to 1.02. An empty tank still cancels plain throttle.
									if (!Menu.I.butt_nitro.is_tap) {
										accel = 1;
									}
									if (fuel == 0) {
										accel = 0;
									}
                                }else if (hit.collider == Menu.I.butt_fire.col)
                                {
                                    Debug.Log("___________________________________________");
									is_fire_tap = true;

									if (!Menu.I.butt_fire.is_tap) {
										ScaleButton (Menu.I.butt_fire);
									}

                                    Debug.Log("___________CarController.is_started_" + is_started);
                                    Debug.Log("___________is_gun_" + is_gun);
                                    Debug.Log("___________firePressed_" + firePressed);
                                    Debug.Log("___________GunAmmo_" + GunAmmo);
                                    Debug.Log("___________Time.timeScale_" + Time.timeScale);
                                    Debug.Log("___________is_can_fire_in_tutorial_" + is_can_fire_in_tutorial);
                                    // A shot needs the race started, a gun, no shot in progress
                                    // and ammo, at normal speed or during a fire tutorial that
                                    // stopped time.
                                    if (is_started && is_gun && !firePressed && GunAmmo > 0)
                                    {
                                        if (Time.timeScale == 1f || (Time.timeScale == 0f && is_can_fire_in_tutorial))
                                        {                                     
                                            StartCoroutine(Fire(3));
                                        }
                                    }
                                    // A tap during the fire tutorial also completes that tutorial
                                    // page.
                                    if(Time.timeScale == 0 && is_can_fire_in_tutorial){
										TutorialTaskComplete();
										is_can_fire_in_tutorial = false;
									}

								} else if (hit.collider == Menu.I.butt_nitro.col) {
									is_nitro_tap = true;

									if (!Menu.I.butt_nitro.is_tap) {
										ScaleButton (Menu.I.butt_nitro);
									}

									Nitro ();
								} else if (hit.collider == Menu.I.butt_pause.col) {

                                    StartCoroutine(AdTool.ShowAdAndVideoDelay(AdTool.AdShowType.TableScreenAd02, AdMangager.Instance.pausedelaytime, null, null, true));
									is_pause_tap = true;

									if (!Menu.I.butt_pause.is_tap) {
										ScaleButton (Menu.I.butt_pause);
									}

									if (Menu.I) {
										Menu.I.Escape ();
									}
								} else if (hit.collider == Menu.I.butt_tilt_left.col) {
									is_tilt_left_tap = true;

									if (!Menu.I.butt_tilt_left.is_tap) {
										ScaleButton (Menu.I.butt_tilt_left);
									}

									// The tilt buttons steer past the ±1 accelerometer range.
									steer = -steer_input_sens;

								} else if (hit.collider == Menu.I.butt_tilt_right.col) {
									is_tilt_right_tap = true;

									if (!Menu.I.butt_tilt_right.is_tap) {
										ScaleButton (Menu.I.butt_tilt_right);
									}

									steer = steer_input_sens;

								}
							}
						}
					}


					// The first throttle starts the race, but accel is still forced to -1 for this
					// frame, so the car brakes until the next frame.
					if (!is_started) {
						if (accel > 0) {
							StartingRace ();
						}
						accel = -1;
					}

                    // After 80 seconds of play, the time with throttle held is compared with total
                    // play time. For example, 78 of 80 seconds is 97.5%, above 95%, so the
                    // save-fuel window shows. The check runs once per run and at most 3 times
                    // across runs.
                    if (is_need_check_accel && !is_already_check_accel && count_check_accel < 3) {
                        if (accel > 0)
                        {
                            accel_timer += Time.deltaTime;
                            float current_time_gameplay = Time.time - start_time;

                            if (current_time_gameplay > 80 )
                            {

                                float persentage_accel_on_20_seconds = accel_timer / current_time_gameplay * 100;


                                if (persentage_accel_on_20_seconds > 95)
                                {
                                    Main.DebugLog("Show SAVE FUEL window! accel_used_perc: " + persentage_accel_on_20_seconds);
                                    Menu.I.ShowSaveFuelWindow((int)persentage_accel_on_20_seconds);
                                }
                                is_already_check_accel = true;
                                count_check_accel++;
                            }
                        }
                    }
				}
			}
        }

		//ANIM TOUCH CONTROLS
		if (Main.isTouch) {
			if (Menu.I.butt_accel.is_tap && !is_accel_tap) {
				ScaleButton (Menu.I.butt_accel);
			}
			if (Menu.I.butt_fire.is_tap && !is_fire_tap) {
				ScaleButton (Menu.I.butt_fire);
			}
			if (Menu.I.butt_nitro.is_tap && !is_nitro_tap) {
				ScaleButton (Menu.I.butt_nitro);
			}
			if (Menu.I.butt_pause.is_tap && !is_pause_tap) {
				ScaleButton (Menu.I.butt_pause);
			}
			if (Menu.I.butt_tilt_left.is_tap && !is_tilt_left_tap) {
				ScaleButton (Menu.I.butt_tilt_left);
			} else if (Menu.I.butt_tilt_right.is_tap && !is_tilt_right_tap) {
				ScaleButton (Menu.I.butt_tilt_right);
			}

		}
	}

	/// <summary>
	/// Runs the active tutorial page. It shows the countdown, completes the page when its task is
	/// done, and opens new pages as the car passes their z positions.
	/// </summary>
	void Tutorial(){
		if (!is_gameover && fuel != 0 && Menu.I != null && Menu.last_completed_tutorial_index < Menu.I.help_items.Length) {

			Menu.I.UpdateTutorialTimer ();

			if (Menu.timer_show_tutorial > 0) {
				if (Menu.I.help_timer != null) {
					Menu.I.help_timer.text = string.Format ("{0:0.0} " + Translate.I.DoTranslate ("SECOND"), Menu.timer_show_tutorial);
				}
			} else {
				if (Menu.I.help_timer != null) {
					Menu.I.help_timer.text = string.Empty;
				}

				// Page tasks: 0 needs throttle, 2 needs nitro (accel over 1), 3 needs steering
				// beyond ±0.5, and 4 needs any key or touch.
				if (Menu.auto_tutorial_index == 0) {
					if (accel > 0) {
						TutorialTaskComplete ();
					}
				}

				if (Menu.auto_tutorial_index == 2) {
					if (accel > 1) {
						TutorialTaskComplete ();
					}
				}

				if (Menu.auto_tutorial_index == 3) {
					if (steer > 0.5f || steer < -0.5f) {
						TutorialTaskComplete ();
					}
				}

				if (Menu.auto_tutorial_index == 4) {
					if (Input.anyKey && !Input.GetKey (KeyCode.Escape) || Input.touchCount > 0 || Input.GetKeyDown (KeyCode.JoystickButton0)) {
						TutorialTaskComplete ();
					}
				}
			}

			// The gun pages appear only for a car with a gun, on their own levels through
			// TutorialShow's level id.
			if (is_gun) {
				TutorialShow (HelpPage.fire, 33);
			}

			if (is_nitro) {
				TutorialShow (HelpPage.nitro, 125);
			}

			TutorialShow (HelpPage.tilt, 165);
			TutorialShow (HelpPage.fuel, 305);

			if (is_gun) {
				TutorialShow (HelpPage.tramplin, 393, 2);
			}

			if (is_gun) {
				TutorialShow (HelpPage.zombie_boss, 546, 3);
			}

			if (is_gun) {
				TutorialShow (HelpPage.plasma_crystal, 124, 4);
			}
		}
	}

	/// <summary>
	/// Opens a help page once the car passes z_pos on level lvl_id, if that page comes after the
	/// last completed one and is not already open. A non-repeatable page that is already completed
	/// is skipped.
	/// </summary>
	void TutorialShow(HelpPage help_page, int z_pos, int lvl_id = 0){
		if (Main.current_level != null && Main.current_level.id == lvl_id) {
			if (mytrans.position.z > z_pos && (int)help_page > Menu.last_completed_tutorial_index && Menu.auto_tutorial_index != (int)help_page) {
				HelpItem hi = Menu.I.help_items [(int)help_page];

				if (!hi.is_repeatability) {
					if (hi.is_repeatability || hi.is_completed) {
						return;
					}
				}

				// Before showing a page, grants what its task needs: some nitro, or 1 or 2 rounds,
				// plus permission to fire while time is stopped.
				switch (help_page) {
				case HelpPage.nitro:
					accel = 0;
					if (nitro == 0) {
						nitro += 200;
					}
					break;
				case HelpPage.fire:
				case HelpPage.tramplin:
				case HelpPage.plasma_crystal:
					if (GunAmmo == 0) {
						GunAmmo++;
					}
					is_can_fire_in_tutorial = true;
					break;
				case HelpPage.zombie_boss:
					if (GunAmmo < 2) {
						GunAmmo = 2;
					}
					is_can_fire_in_tutorial = true;
					break;
				}

				Menu.I.ShowHelp ((int)help_page, true);
			}
		}
	}

	/// <summary>
	/// Completes the open page only when one is open, it is not already completed and the countdown
	/// is below zero. It then saves the page, hides its arrow, reports it and resumes play.
	/// </summary>
	void TutorialTaskComplete(){
		if (Menu.auto_tutorial_index != -1 && Menu.auto_tutorial_index != Menu.last_completed_tutorial_index && Menu.timer_show_tutorial < 0) {
			Main.DebugLog ("TutorialTaskComplete: " + Menu.auto_tutorial_index);
			Menu.last_completed_tutorial_index = Menu.auto_tutorial_index;

			HelpItem help_item = Menu.I.help_items[Menu.auto_tutorial_index];
			help_item.SetCompleted ();
			if (help_item.arrow_go != null) {
				help_item.arrow_go.SetActive (false);
			}

			Menu.auto_tutorial_index = -1;

			Main.AnalyticsTutorial(help_item);
			Menu.I.ResumePause (true);
			Menu.I.w_gameplay.Show(false);
		} else {
			Main.DebugLog ("TutorialTaskCompleteFAIL");
		}
	}

	void TutorialTaskCancel(){
		Menu.I.ResumePause (true);
		Menu.I.w_gameplay.Show(false);
	}

	/// <summary>
	/// Starts the race once. It is blocked while the second intro window is open, and in
	/// multiplayer until multiplayer_start_time passes.
	/// </summary>
	void StartingRace(){
		if (Menu.I != null) {
			if (Menu.I != null && WindowGUI.current == Menu.I.w_intro_2) {
				return;
			}

			if (is_multiplayer) {
				if (!is_multiplayer || multiplayer_start_time <= 0 || multiplayer_start_time - Time.time > 0) {
					return;
				}
			}
		}

		if (!is_started) {
			if (Main.isMusic && !SoundScript.RaceMusic.isPlaying)
			{
				SoundScript.PlayMusic(SoundScript.RaceMusic, true);
			}

			is_started = true;
			// Start time and position are the baseline for the race time in Finish and for the
			// save-fuel check.
			start_time = Time.time;
			started_pos = mytrans.position;

			// Ghost playback starts with the player, so both runs share the same start moment.
			if (SplineController.I != null) {
				SplineController.I.FollowSpline ();
			}

			if (is_multiplayer) {
				ShowHint ("   GO   ", HintType.standart, false);
			}
		}
	}

	/// <summary>
	/// Toggles a button's pressed look: it enlarges x and y by 1.2 when pressed and restores
	/// start_scale when released.
	/// </summary>
	void ScaleButton(Button butt){
		if (!butt.is_tap) {
			float rv = 1.2f;	//ratio_value
			butt.trans.localScale = new Vector3 (butt.trans.localScale.x * rv, butt.trans.localScale.y * rv, butt.trans.localScale.z);
		} else {
			butt.trans.localScale = butt.start_scale;
		}
		butt.is_tap = !butt.is_tap;
	}

	/// <summary>
	/// Burns nitro for one frame. It may start the race itself, then sets accel to 1.02 so
	/// FixedUpdate pushes and HandleMotor allows the higher cap, while Update burns no fuel at that
	/// level.
	/// </summary>
	void Nitro(){
		StartingRace();
		if (is_started && is_nitro && nitro > 0) {
			accel = 1.02f;
			nitro_propeller_speed = 2000;
			// Nothing more happens while time is stopped, so a paused tutorial does not burn
			// nitro.
			if (Time.timeScale > 0) {
				// Sound and particles start once per nitro burst; Update fades them when accel
				// drops.
				if (!is_nitro_effect) {
					if (Main.isSound) {
						if (nitro_propeller != null) {
							SoundScript.Nitro2.volume = SoundScript.Nitro2Volume;
							SoundScript.PlaySound (SoundScript.Nitro2);
						} else {
							SoundScript.Nitro1.volume = SoundScript.Nitro1Volume;
							SoundScript.PlaySound (SoundScript.Nitro1);
						}
						
					}
					foreach (ParticleSystem effect in nitro_effects_new) {

						if (nitro_propeller == null) {
							effect.startColor = Color.white;
						}
						ParticleSystem.EmissionModule emission = effect.emission;
						emission.enabled = true;
					}

					is_nitro_effect = true;
				}

				// Nitro vibration restarts at most every 9 seconds and cancels any pending
				// explosion vibration.
				if (!Application.isEditor && !TouchSense.is_vibro_init_failed && TouchSense.is_vibro_enabled) {
					if (Time.time > nitro_vibro_timer) {
						next_vibro_time = 0;
						nitro_vibro_timer = Time.time + 9;
						is_nitro_vibro_already_off = false;
						TouchSense.instance.playBuiltinEffect (113);
					}
				}

				foreach (ParticleSystem ps in nitro_effects_new) {
					// Particle lifetime flickers ±10% around its start value, 40 radians per
					// second.
					ps.startLifetime = nitro_effect_start_lifetime + nitro_effect_start_lifetime * Mathf.Sin (Time.time * 40f) * 0.1f;
				}

				// At 330 per second, 2000 nitro lasts about 6 seconds.
				nitro -= nitro_decrease * Time.deltaTime;
				nitro = Mathf.Clamp (nitro, 0, max_nitro);
			}
		}
	}
	#endregion

	/// <summary>
	/// Counts flips while the car is airborne. A start upside down (over 170 degrees) with x Euler
	/// below 60 marks Front, and above 300 marks Back. When the car comes back within 30 degrees,
	/// Front counts only if x Euler is above 325 and Back only if it is below 30; the other ending
	/// clears the state without a count.
	/// </summary>
	void FlipsDetect(){
		if (flip_step == FlipType.None && angle_forward > 170 && !is_destroyed_wheels && !wheels [0].floorcontact && !wheels [2].floorcontact) {
			if (mytrans.eulerAngles.x < 60f) {
				flip_step = FlipType.Front;
			} else if (mytrans.eulerAngles.x > 300f) {
				flip_step = FlipType.Back;
			}
		} else if (flip_step > 0 && angle_forward < 30) {
			if (mytrans.eulerAngles.x > 325) {
				if (flip_step == FlipType.Front) {
					flip_step = FlipType.None;
					flips_temp++;
				}else if (flip_step == FlipType.Back) {
					flip_step = FlipType.None;
				}
			} else if (mytrans.eulerAngles.x < 30f) {
				if (flip_step == FlipType.Back) {
					flip_step = FlipType.None;
					flips_temp++;
				}else if (flip_step == FlipType.Front) {
					flip_step = FlipType.None;
				}
			}
		}
	}

	/// <summary>
	/// Ends a run that crawls below 3 speed for about 4 seconds. For example, stopping at t = 10
	/// arms a deadline of 15; the hint shows once under 2.5 seconds remain and the run finishes
	/// once under 1 remains. Throttle resets the deadline to 0, which re-arms it on the next slow
	/// frame; -1 disables the check.
	/// </summary>
	void SlowDetect(){
		if (!is_multiplayer && is_started && Main.current_level != null && Main.current_level.id != 0 && CurrentSpeed < 3 && !is_gameover && too_slow_time != -1) {
			float time_s = too_slow_time - Time.time;

			if (time_s < 0) {
				is_too_slow_hint_active = false;
				too_slow_time = Time.time + 5;
			} else {
				if (accel > 0) {
					too_slow_time = 0f;
				}
				if (!is_too_slow_hint_active && time_s < 2.5f) {
					is_too_slow_hint_active = true;
					SoundScript.PlayVoice (SoundScript.TooSlowVoice);
					ShowHint (Translate.I.DoTranslate ("TOO_SLOW"), HintType.big_top, false, true);
				} else if (time_s < 1f) {
					Main.DebugLog ("Finish");
					too_slow_time = -1;
					StartCoroutine (Finish ());
				}
			}
		}
	}

	/// <summary>
	/// Pulls halloween pumpkins toward the magnet. A pumpkin within 5 + magnet_delta_dist with no
	/// floor in between keeps the effect on; within 3.3 + magnet_delta_dist it moves toward the
	/// magnet by 10 times its distance per second.
	/// </summary>
	void PumpkinsMagnet(){
		if (Menu.is_magnet_pumpkins && pumpkins_trans != null) {
			if (!is_gameover) {
				for (int i = 0; i < pumpkins_trans.Length; i++) {
					if (pumpkins_trans [i] != null) {
						Vector3 vec_dist = pumpkins_trans [i].position - magnet_effect_trans.position;
						float _distance = vec_dist.magnitude;
						if (_distance < 5 + magnet_delta_dist) {
							if (!Physics.Raycast (magnet_effect_trans.position, vec_dist, _distance, 1 << (int)Physics_layers.floor)) {
								magnet_timer = Time.time + 0.35f;
								if (_distance < 3.3f + magnet_delta_dist) {
									pumpkins_trans [i].Translate (-vec_dist * Time.deltaTime * 10, Space.World);
								}
							}
						}
					}
				}
			}
			if (magnet_effect_instance != null) {
				magnet_effect_emission.enabled = (magnet_timer > Time.time);
			}
		}
	}

	#region HINTS, EFFECTS

	/// <summary>
	/// Shows a hint of the given type. During game over it only shows when Main allows it, and that
	/// permission is used up. An active hint is retitled when isRefresh is set and left alone
	/// unless isDestroyOld restarts it. Blood hints keep their text.
	/// </summary>
	public void ShowHint(string _text, HintType type, bool isRefresh = false, bool isDestroyOld = false)
    {
		if (is_gameover && !Main.allow_to_show_hint_on_gameover) {
			return;
		}

        if (Menu.I != null && Menu.I.hints_instance.Length > (int)type && Menu.I.hints_instance[(int)type] != null)
        {

			if (Main.allow_to_show_hint_on_gameover) {
				Main.allow_to_show_hint_on_gameover = false;
			}

            if (isRefresh && Menu.I.hints_instance[(int)type].gameObject.activeSelf) {
				Menu.I.hints_instance [(int)type].tm.text = _text.ToUpper();
			} else if(!isDestroyOld && Menu.I.hints_instance [(int)type].gameObject.activeSelf){
                return;
            }else{
				if (type != HintType.blood) {
					Menu.I.hints_instance [(int)type].tm.text = _text.ToUpper();
				}
				Menu.I.hints_instance[(int)type].Animate ();
			}
        }
        else
        {
            Main.DebugLogError("Error with hints!");
        }
    }

    /// <summary>
    /// Hides every hint instance, for example before the results window.
    /// </summary>
    public void ClearHints()
    {
        if (Menu.I != null)
        {
			foreach(objDestructorHints hint in Menu.I.hints_instance){
				if (hint != null) {
					hint.gameObject.SetActive (false);
				}
			}
		}
    }
    /// <summary>
    /// Keeps the projector 2 units above the car at its z, with x fixed at 0.
    /// </summary>
    void UpdateProjector()
    {
        Main.instance_projector.position = new Vector3(0, mytrans.position.y + 2, mytrans.position.z);
    }

	/// <summary>
	/// Adds 20% of max_fuel without clamping or clearing the low-fuel state. ReviveCar calls it for
	/// the empty-tank revive.
	/// </summary>
	public void AddFuel(){
		fuel += max_fuel * 0.2f;
	}

    /// <summary>
    /// Per-frame driver. It runs input and tutorial, records the ghost path, updates the HUD,
    /// handles the empty tank and low fuel, fades nitro, runs the per-frame checks, scores flips,
    /// toggles dust and smoke, and burns fuel.
    /// </summary>
    void Update()
    {
		if (instance_expl_big != null) {
			instance_expl_big.position = mytrans.position;
		}

		if (Main.instance_projector != null) {
			UpdateProjector ();
		}

		// Spins the armor part at 150 degrees per second until a crash.
		if (!is_destroyed_wheels && armor_rotate != null) {
			armor_rotate.Rotate (armor_rotate_axis, Time.deltaTime * 150);
		}

		float current_speed = CurrentSpeed;

		if (Menu.is_garage) {
			UpdateSuspensionGarage ();
		} else {

			// car_real_distance only grows and stops after game over, so backing up does not lower
			// the progress.
			if (car_real_distance < mytrans.position.z && !is_gameover) {
				car_real_distance = mytrans.position.z;
			}

			// Controls runs before Tutorial so the tutorial sees this frame's accel and steer.
			Controls ();
			Tutorial ();

			ReplayRecord ();

			if (Menu.I != null) {
			
				if (Menu.I.w_revive.gameObject.activeSelf) {
					// Shows the seconds left on the revive window. Once it reaches 0, the window
					// is cancelled and revive_timer reset; the -8 bound keeps a reset timer from
					// cancelling again.
					int revive_timer_int = (int)(revive_timer - Time.time);
					if (revive_timer_int > 0) {
						Menu.I.revive_timer.text = revive_timer_int.ToString ();
					} else if (revive_timer_int > -8) {
						Menu.I.revive_timer.text = string.Empty;
						Menu.I.ReviveCancel ();
						revive_timer = 0;
					}
				}
			

				if (finish_collider != null) {
					// Progress from 0 to 1 along the track: 300 of 1200 puts the marker a quarter
					// along the bar.
					float progress_dist_value = Mathf.Clamp (car_real_distance / level_length, 0, 1);
					Menu.I.progress_dist_car.localPosition = new Vector3 (Menu.I.progress_dist_start_pos + progress_dist_value * Menu.I.progress_dist_length, Menu.I.progress_dist_car.localPosition.y, Menu.I.progress_dist_car.localPosition.z);
					Menu.I.progress_dist_line.localScale = new Vector3 (progress_dist_value * Menu.I.progress_dist_scale, Menu.I.progress_dist_line.localScale.y, Menu.I.progress_dist_line.localScale.z);
				}

				if (is_show_surv_distance) {
					Menu.I.coins_label_gameplay.tm.text = Mathf.RoundToInt(car_real_distance).ToString ();
				} else if (is_transport_mode) {
					Menu.I.coins_label_gameplay.tm.text = fuel_canister_count + "/" + fuel_canister_count_max;
				}

				if (Menu.I.speed_arrow != null) {
					// The needle sweeps from -speed_arrow_angle at rest to +speed_arrow_angle at
					// max_speed and stays there above it.
					float sp = current_speed / max_speed;

					float sp_clamp = Mathf.Clamp (sp * Menu.I.speed_arrow_angle * 2, 0, Menu.I.speed_arrow_angle * 2);
					Menu.I.speed_arrow.localRotation = Quaternion.Euler (0, 0, -Menu.I.speed_arrow_angle + sp_clamp);
				}
				Menu.I.speed_label.text = ((int)current_speed).ToString ();

				if (Menu.I.fuel_bar != null && max_fuel > 0) {
					Vector3 target_scale = Menu.I.fuel_bar.localScale;
					target_scale.x = Menu.I.fuel_nitro_max_scale * (fuel / max_fuel);
					Menu.I.fuel_bar.localScale = target_scale;
				}
				if (is_nitro && Menu.I.nitro_bar != null) {
					Vector3 target_scale = Menu.I.nitro_bar.localScale;
					target_scale.x = Menu.I.fuel_nitro_max_scale * (nitro / max_nitro);
					Menu.I.nitro_bar.localScale = target_scale;
				}


				if (is_low_fuel) {
					// The fuel icon swings between white and red, a full cycle about every 1.67
					// seconds.
					Menu.I.fuel_icon.material.color = Color.Lerp (Color.white, Menu.I.color_red_bright_text, Mathf.PingPong (low_fuel_timer * 1.2f, 1f));
					low_fuel_timer += Time.deltaTime;
				}
			}


			// The first stop with an empty tank opens the add-fuel revive; a later one ends the
			// run. Both set is_gameover, so this fires once per stop.
			if (!is_gameover && fuel == 0 && nitro == 0 && current_speed < 10f)
            {
                if (!isShowAddFuel)
                {
                    isShowAddFuel = true;
                    isAddFuelState = true;
                    StartCoroutine(ReviveWindow());
                }
                else
                {
                    StartCoroutine(Finish());
                }
            }

			if (fuel < fuel_low_value && !is_low_fuel) {
				is_low_fuel = true;
				low_fuel_timer = 0;
				ShowHint (Translate.I.DoTranslate ("FUEL_IS_OUT"), HintType.big, false);
				Main.I.gameplay_gui_anim.color = Color.white;

				Menu.I.fuel_icon.material = Main.I.gameplay_gui_anim;
			}

			// Releasing nitro starts the fade and clears the vibration timer so the next burst may
			// vibrate at once.
			if (is_nitro_effect && accel < 1.02f) {
				nitro_last_time_use = Time.time;
				nitro_vibro_timer = 0;
				is_nitro_effect_fade_off = true;
				is_nitro_effect = false;
			}
			if (is_nitro_effect_fade_off && nitro_last_time_use != 0 && accel < 1.02f) {
				// The fade completes in 0.4 seconds. After that, emission stops and the nitro
				// sound pauses.
				float fade_value = (Time.time - nitro_last_time_use) * 2.5f;
				if (!Application.isEditor && !TouchSense.is_vibro_init_failed && TouchSense.is_vibro_enabled && !is_nitro_vibro_already_off) {	
					is_nitro_vibro_already_off = true;
					TouchSense.instance.stopPlayingBuiltinEffect ();
				}
				if (fade_value <= 1 && !is_destroyed_wheels) {
					
						if (nitro_propeller != null) {
							SoundScript.Nitro2.volume = Mathf.Lerp (SoundScript.Nitro2Volume, 0, fade_value);
						} else {
							SoundScript.Nitro1.volume = Mathf.Lerp (SoundScript.Nitro1Volume, 0, fade_value);
						}
					
					
					if (nitro_propeller == null) {
						foreach (ParticleSystem ps in nitro_effects_new) {
							if (ps != null) {
								ps.startColor = Color.Lerp (Color.white, Color.clear, fade_value);
							}
						}
					}
				} else {
					foreach (ParticleSystem ps in nitro_effects_new) {
						if (ps != null) {
							ParticleSystem.EmissionModule emission = ps.emission;
							emission.enabled = false;
						}
					}

					if (nitro_propeller != null) {
						SoundScript.Nitro2.Pause ();
					} else {
						SoundScript.Nitro1.Pause ();
					}
					is_nitro_effect_fade_off = false;
				}
			}
			if (nitro_propeller_speed > 5 && nitro_propeller) {
				// The propeller slows toward 0 at a rate of 3 per second and stops being turned
				// below 5.
				nitro_propeller_speed = Mathf.Lerp (nitro_propeller_speed, 0, Time.deltaTime * 3);
				nitro_propeller.Rotate (-Vector3.up * nitro_propeller_speed * Time.deltaTime);
			}

			if (Main.isSound) {
				// Engine pitch runs from 0.5 at rest to 1 at max_speed, so half speed gives 0.75.
				// Nitro pitch runs from 0.8 to 1.2.
				myaudio.pitch = 0.5f + Mathf.InverseLerp (0, max_speed, current_speed) * 0.5f;

				float pitch_nitro = 0.8f + Mathf.InverseLerp (0, max_speed, current_speed) * 0.4f;
				if (nitro_propeller != null) {
					SoundScript.Nitro2.pitch = pitch_nitro;
				} else {
					SoundScript.Nitro1.pitch = pitch_nitro;
				}
			}

            FlipsDetect();
            SlowDetect();
			PumpkinsMagnet ();

			CheckFuelCanisters ();
		}

		//DUST
		bool is_accel = (accel != 0);

		if (instance_dust_front != null) {

			// Dust shows while throttling above 8 or coasting above 15, with larger particles
			// under throttle. A wheel on "no_dust" ground, a crash or the finish turns it off.
			if ((is_accel && current_speed > 8) || (!is_accel && current_speed > 15)) {
				if (!is_destroyed_wheels && wheels [0].need_dust && !is_finished) {

					instance_dust_front.startSize = (is_accel) ? 2.5f : 2;

					instance_dust_front_emission.enabled = true;
				} else {
					instance_dust_front_emission.enabled = false;
				}
			} else {
				instance_dust_front_emission.enabled = false;
			}
		}


		// The back wheel's need_dust flag is true only while it is grounded on dust-making ground,
		// so this block runs when the car has landed.
		if (!is_destroyed_wheels && wheels [2].need_dust) {
			// On the first landing after a crash the car is stopped dead, once.
			if (is_gameover_with_crush && !is_gameover_with_crush_add_force) {
				rig.velocity = Vector3.zero;

				is_gameover_with_crush_add_force = true;
			}

			if (instance_dust_back != null) {
				if ((is_accel && current_speed > 8) || (!is_accel && current_speed > 15)) {
					if (!is_finished) {
						instance_dust_back.startSize = (is_accel) ? 2.5f : 2;
						instance_dust_back_emission.enabled = true;
					} else {
						instance_dust_back_emission.enabled = false;
					}
				} else {
					instance_dust_back_emission.enabled = false;
				}
			}

			// Flips are paid on landing, 30 points each, so two flips in one jump pay 60 with a
			// "(x2)" hint.
			if (flips_temp > 0) {
				AddCoins (cost_flip * flips_temp, false);
				total_flips += flips_temp;
				ShowHint (Translate.I.DoTranslate ("FLIP") + (flips_temp > 1 ? " (x" + flips_temp + ")" : string.Empty), HintType.big, false);
				SoundScript.PlayVoice (SoundScript.FlipVoice);
				flips_temp = 0;
			} else if (angle_forward < 29) {
				flip_step = FlipType.None;
			}
		} else if (instance_dust_back != null) {
			instance_dust_back_emission.enabled = false;
		}



		//SMOKE
		if (!is_destroyed_wheels && accel > 0 && accel < 1.02f) {
            if (smoke_new != null)
            {
                 smoke_new_emission.enabled = true;
            }



            fuel -= fuel_decrease * Time.deltaTime;
			fuel = Mathf.Clamp (fuel, 0, max_fuel);
		} else if(smoke_new != null){
			smoke_new_emission.enabled = false;
		}


		// Starts a vibration queued by VibroExplosion once its delay passes, once per request.
		if (next_vibro_time > 0 && Time.time > next_vibro_time && !is_vibro_started) {
			is_vibro_started = true;
			VibroExplosionStart();
		}
	}
    
	void CarDamage(int damage){

    }

    
    /// <summary>
    /// Places the camera beside the car after physics, farther away as speed rises. At the finish
    /// it drifts past the finish line instead of following. It does nothing while CameraShake
    /// drives the camera.
    /// </summary>
    void LateUpdate()
    {
        if (camtrans != null)
        {
            if (!isShake)
            {
                float additional_distance = (accel > 1f) ? 1 : 0;

                // Target distance is speed divided by 3, clamped from 5 to 10.5, or to 11.5 under
                // nitro. At 60 speed the target is 10.5; at 18 it is 6.
                float target_new_pos = Mathf.Clamp(CurrentSpeed / 3, min_dist, max_dist + additional_distance);

                if (is_finished) {
					target_new_pos = max_dist + 1 + additional_finish_max_dist;
				}

				distance = Mathf.Lerp (distance, target_new_pos, Time.deltaTime / 1.5f);

				if (!is_finished) {
					// The camera sits on the x axis at the current distance. At a distance of 10.5
					// it is 2.625 above the car and 1 + camera_z_pos behind it.
					camtrans.position =  new Vector3(distance, mytrans.position.y + distance / 4, mytrans.position.z - max_dist / distance - camera_z_pos );
				} else {
					Vector3 target_pos_final = camtrans.position;
					target_pos_final.x = distance;
					if (SceneManager.GetActiveScene ().buildIndex == (int)Main.Level.Web_14_space_rocket) {
						target_pos_final.y = Mathf.Lerp (target_pos_final.y, 1f, Time.deltaTime / 2f);
					}else if(SceneManager.GetActiveScene ().buildIndex == (int)Main.Level.Surv_2_ufo_1){
						additional_lenght_z = 17;
					}
					// At the finish the camera eases toward level_length + additional_lenght_z,
					// and on one level also down to y = 1.
					target_pos_final.z = Mathf.Lerp (target_pos_final.z, level_length + additional_lenght_z, Time.deltaTime / 2f);
					camtrans.position = target_pos_final;
				}
            }
        }
    }

	/// <summary>
	/// Removes part of the forward velocity on a hit, using force_with_armor when armor is fitted.
	/// Forces above 1 are ignored. With factor 0.5 and impulse_decrease 1, a forward speed of 20
	/// drops to 10. Forces above 0.1 also shake the body.
	/// </summary>
	void Impulse(float force, float force_with_armor)
	{
		if (force <= 1 && force_with_armor <= 1) {


			float impulse_force = !is_armor ? force * impulse_decrease : force_with_armor * impulse_decrease;

			rig.velocity -= Vector3.Dot (mytrans.forward, rig.velocity) * mytrans.forward * impulse_force;

			if (force > 0.1f) {
				ImpulsePseudoBody (1.5f * impulse_decrease);
			}
		}
	}

	/// <summary>
	/// Kicks the visual shake spring sideways, with a random forward part, at most once per
	/// shootShakeDelay seconds.
	/// </summary>
	void ImpulsePseudoBody(float multiplier)
	{
		if (shootShakeImpulse > 0 && Time.time - lastShootShakeT > shootShakeDelay) {
			Vector3 shakeDir = mytrans.right;
			if (shootShakeVariability > 0) {
				shakeDir += mytrans.forward * GetRand () * shootShakeVariability;
			}
			visShakeSpring.AddImpulse (-shakeDir * shootShakeImpulse * multiplier);
			lastShootShakeT = Time.time;
		}
	}

	#region SHOOT

	/// <summary>
	/// Gun cars above the lowest quality get two bullet trails, the second cloned from the first
	/// instance, and one ground impact effect. Fire needs gun_effect_trans for every weapon.
	/// </summary>
	void WeaponBulletInit(){

		if (weapon_type == Weapon.Gun && (int)Main.GraphicsQuality > 0) {
			GameObject go_bullet = Instantiate (Main.I.bullet_trail);
			bullet_1 = go_bullet.GetComponent<objDestructorTrail> ();

			GameObject go_bullet2 = Instantiate (go_bullet);
			bullet_2 = go_bullet2.GetComponent<objDestructorTrail> ();			

			GameObject go_bullet_impact_ground = Instantiate (Main.I.bullet_impact_ground);
			bullet_impact_ground = go_bullet_impact_ground.GetComponent<WFX_AutoDestructShuriken> ();
		}

		if (gun_effect != null) {
			gun_effect_trans = gun_effect.transform;
		} else {
			Main.DebugLogError ("Gun error!");
		}
	}


	/// <summary>
	/// Pools 6 small and 1 big blood animations.
	/// </summary>
	void BloodInit(){
		if (Main.I != null) {

			int length = 6;
			blood_small_instances = new SpriteSheetAnimation[length];
			for (int i = 0; i < length; i++) {
				GameObject blood_small_temp = Instantiate (Main.I.blood_small);
				blood_small_instances[i] = blood_small_temp.GetComponent<SpriteSheetAnimation> ();
			}

			GameObject blood_big_temp = Instantiate (Main.I.blood_big);
			blood_big_instance = blood_big_temp.GetComponent<SpriteSheetAnimation> ();
		}
	}

	/// <summary>
	/// Plays a blood animation from the pool. If every small one is busy, or the big one is,
	/// nothing is shown. Fire kills place the blood at x = 1, turned 90 degrees instead of 110.
	/// </summary>
	void ShowBlood(bool is_small, DamageType type, Vector3 pos){
		Quaternion rot = Quaternion.Euler (0, (type != DamageType.Fire) ? 110 : 90, 0);
		if (type == DamageType.Fire) {
			pos = new Vector3 (1, pos.y, pos.z);
		}

		if (is_small) {
			foreach (SpriteSheetAnimation instance in blood_small_instances) {
				if (!instance.gameObject.activeSelf) {
					instance.trans.position = pos;
					instance.trans.rotation = rot;
					instance.gameObject.SetActive (true);
					break;
				}
			}
		} else {
			if (!blood_big_instance.gameObject.activeSelf) {
				blood_big_instance.trans.position = pos;
				blood_big_instance.trans.rotation = rot;
				blood_big_instance.gameObject.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Explosion effects wait 30 units behind the start. The two fast ones are single instances
	/// replayed at each call; the small and big "plus" pools hold 2 and 3.
	/// </summary>
	void ExplosionsInit(){
		GameObject expl_fast_small_go = Instantiate (Main.I.expl_very_small_fast, new Vector3 (0, 0, -30), Quaternion.Euler (0, -50, 0));
		instance_expl_fast_small = expl_fast_small_go.GetComponent<WFX_AutoDestructShuriken> ();

		GameObject expl_fast_big_go = Instantiate (Main.I.expl_very_big_fast, new Vector3 (0, 0, -30), Quaternion.Euler (0, -50, 0));
		instance_expl_fast_big = expl_fast_big_go.GetComponent<WFX_AutoDestructShuriken> ();



		int length_small = 2;
		instance_expl_plus_small = new WFX_AutoDestructShuriken[length_small];
		for (int i = 0; i < length_small; i++) {
			GameObject expl_plus_small_go = Instantiate (Main.I.expl_plus_small, new Vector3 (0, 0, -30), Quaternion.Euler (0, -50, 0));
			instance_expl_plus_small[i] = expl_plus_small_go.GetComponent<WFX_AutoDestructShuriken> ();
		}

		int length_big = 3;
		instance_expl_plus_big = new WFX_AutoDestructShuriken[length_big];
		for (int i = 0; i < length_big; i++) {
			GameObject expl_plus_big_go = Instantiate (Main.I.expl_plus_big, new Vector3 (0, 0, -30), Quaternion.Euler (0, -50, 0));
			instance_expl_plus_big[i] = expl_plus_big_go.GetComponent<WFX_AutoDestructShuriken> ();
		}
	}

	/// <summary>
	/// Moves an explosion instance to pos and plays it. Fast explosions restart their one instance,
	/// and the big one keeps its rotation. Pooled types take the first inactive instance and are
	/// skipped when all are busy.
	/// </summary>
	public void ShowExplosion(ObjectPullType type, Vector3 pos, Quaternion rot){
		switch (type) {
		case ObjectPullType.Expl_Fast_Small:
			if (instance_expl_fast_small != null) {
				instance_expl_fast_small.trans.position = pos;
				instance_expl_fast_small.trans.rotation = rot;
				instance_expl_fast_small.PlayParticle();
			}
			break;
		case ObjectPullType.Expl_Fast_Big:
			if (instance_expl_fast_big != null) {
				instance_expl_fast_big.transform.position = pos;
				instance_expl_fast_big.PlayParticle();
			}
			break;
		case ObjectPullType.Expl_Plus_Small:
			if (instance_expl_plus_small != null) {
				foreach(WFX_AutoDestructShuriken instance in instance_expl_plus_small){
					if (instance != null && !instance.gameObject.activeSelf) {
						instance.trans.position = pos;
						instance.trans.rotation = rot;
						instance.PlayParticle ();
						break;
					}
				}
			}
			break;
		case ObjectPullType.Expl_Plus_Big:
			if (instance_expl_plus_big != null) {
				foreach(WFX_AutoDestructShuriken instance in instance_expl_plus_big){
					if (instance != null && !instance.gameObject.activeSelf) {
						instance.trans.position = pos;
						instance.trans.rotation = rot;

						instance.PlayParticle ();
						break;
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// Makes one copy of each zombie-parts prefab, indexed by ZombieTypeParts, for SpawnZombieParts
	/// to clone.
	/// </summary>
	void ZombiePartsInit(){
		if (Main.I != null) {
			zombies_parts_instances = new GameObject[Main.I.zombie_parts_array.Length];
			for (int i = 0; i < zombies_parts_instances.Length; i++) {
				zombies_parts_instances [i] = Instantiate (Main.I.zombie_parts_array [i]);
			}
		}
	}
		
	/// <summary>
	/// Clones the parts for the zombie's type. Crawl and run parts appear at the accessor's pivot,
	/// tank parts slightly above and ahead of the zombie, and others at the zombie, all facing
	/// back. Types outside the array are ignored.
	/// </summary>
	void SpawnZombieParts(ZombiePartsAccessor zpa, bool is_explosion_to_camera){
		if (zpa != null && zombies_parts_instances.Length > 0 && (int)zpa.parts_type < zombies_parts_instances.Length) {

			Vector3 pos;
			Quaternion rot;
			switch (zpa.parts_type) {
			case ZombieTypeParts.zombie_crawl_parts:
			case ZombieTypeParts.zombie_run_parts:
				pos = zpa.parts_spawn_pivot.position;
				rot = zpa.parts_spawn_pivot.rotation;
				break;
			case ZombieTypeParts.zombie_tank_parts:
				pos = zpa.zombie.ztr.position + new Vector3 (0, 0.11f, 0.2f);
				rot = Quaternion.Euler (0, 180, 0);
				break;
			default:
				pos = zpa.zombie.ztr.position;
				rot = Quaternion.Euler (0, 180, 0);
				break;
			}

			GameObject instance = Instantiate (zombies_parts_instances [(int)zpa.parts_type], pos, rot);
			if (is_explosion_to_camera) {
				ZombieParts zp = instance.GetComponent<ZombieParts> ();
				if (zpa.parts_type == ZombieTypeParts.zombie_tank_parts) {
					zp.isExplosionBoss = true;
				}
				zp.isExplosionToCamera = true;
			}
			instance.SetActive (true);
		}
	}

	void PumpkinCrushInit(){
		if (Main.I != null) {
			pumpkin_crush_instance = Instantiate (Main.I.pumpkin_crush);
		}
	}

	/// <summary>
	/// Fills a pool of 5 damage labels from the damage prefab.
	/// </summary>
	void DamageHintsInit()
	{
		if (Main.I != null) {
			Menu.I.hints_damage_instance = new objDestructorHints[5];
			for (int i = 0; i < Menu.I.hints_damage_instance.Length; i++) {
				Menu.I.hints_damage_instance[i] = (objDestructorHints)Instantiate (Main.I.hp_damage_prefab);
			}
		}
	}

	/// <summary>
	/// Animates the first free damage label. It flies faster with speed, from 1 at rest to 6 at
	/// max_speed, and drops by a random 0.15 to 0.35.
	/// </summary>
	public void ShowDamage(string value_damage, float scale_damage)
	{
		foreach (objDestructorHints instance in Menu.I.hints_damage_instance) {
			if (!instance.gameObject.activeSelf) {
				instance.tm.text = value_damage;
				instance.scale_damage = scale_damage;
				instance.speed_damage = Mathf.Lerp(1f, 6f, CurrentSpeed / max_speed);
				instance.vector_damage = new Vector3(0, -Random.Range (0.15f, 0.35f), 1f);
				instance.Animate ();
				break;
			}
		}
	}

	/// <summary>
	/// Fires one shot. It spends a round, picks the nearest target from a fan of rays, checks line
	/// of sight from the muzzle, calls the matching Kill handler, then plays the weapon's effects.
	/// firePressed blocks new shots until the end.
	/// </summary>
	IEnumerator Fire(int count)
	{
        Debug.Log("___________Fire+++++++++++++++++++++++++++++++++++++++");
		firePressed = true;

		StartingRace ();

		GunAmmo--;

		Transform key = null;
		Dictionary<Transform, RaycastHit> targets = new Dictionary<Transform, RaycastHit>();
		bool is_hit_successful = false;
		hit_point = Vector3.zero;

        Debug.Log("___________Fire_____________________________________");
        // Seven parallel rays along the car's forward, each 20 long. They start from 5.5 ahead and
        // 2 below to 0.5 behind and 2 above, so low and high targets are both found. Collection
        // stops after 3 distinct non-floor targets.
        for (int i = -3; i < 4; i++) {
			Vector3 start_ray_pos = mytrans.position;
			start_ray_pos += mytrans.forward * (2.5f - i);
			start_ray_pos += mytrans.up * i / 1.5f;

			RaycastHit hit;
            if (Physics.Raycast (start_ray_pos, mytrans.forward, out hit, 20f, Main.I.fire_layers)) {
				Transform target = hit.collider.gameObject.transform;
				if (!targets.ContainsKey (target) && hit.collider.gameObject.layer != (int)Physics_layers.floor) {
					targets.Add (target, hit);
				}
				if (targets.Count > 2) {
					break;
				}
			}
		}

        // The target nearest the car's origin wins.
        foreach (KeyValuePair<Transform, RaycastHit> item in targets) {
			if (key == null) {
				key = item.Key;
			} else if ((key.position - mytrans.position).sqrMagnitude > (item.Key.position - mytrans.position).sqrMagnitude) {
				key = item.Key;
			}
		}
        Debug.Log("___________Fireend010101010101001#########################");

        if (key != null) {
			string tag = key.gameObject.tag;
			hit_point = key.position;

            // Aim heights: crawling zombies get 0.3 up. Other zombies not hit on the pelvis get
            // 0.7 to 1.3 up, higher when closer, so a zombie 5 units away gets 1.15.
            if (tag == "zombie") {
				if (key.name.Contains ("zombie_crawl")) {
					hit_point += Vector3.up * 0.3f;
				} else if (!key.name.Contains ("HumanPelvis")) {
					hit_point += Vector3.up * Mathf.Lerp(0.7f, 1.3f, 1f - (key.position - mytrans.position).sqrMagnitude / 100f);
				}
			} else if(tag == "bus"){
				hit_point -= Vector3.forward * 0.5f;
			} else if (tag == "bat") {
				hit_point += Vector3.up * 1f;
			}

            if (gun_effect_trans != null) {
				
				Vector3 start_point = gun_effect_trans.position;

				RaycastHit temp_hit;

                // A floor between the muzzle and the aim point blocks the kill; the shot is still
                // shown, pointed straight ahead.
                if (!Physics.Raycast(start_point, hit_point - start_point, out temp_hit, ((hit_point - start_point)).magnitude, 1 << (int)Physics_layers.floor))	//of floors, tramplins
                {
                    is_hit_successful = true;
					switch (tag) {
						case "zombie":
							KillZombie(DamageType.Fire, key.gameObject);
							break;
						case "barrel":
						case "barrel_throw":
						case "barrel_big":
						case "barrel_with_corpses":
							KillBarrel(DamageType.Fire, key.gameObject, key);
							break;
						case "ice_crystal":
							KillIceCrystal(DamageType.Fire, key.gameObject);
							break;
						case "snow_man":
							KillSnowMan(DamageType.Fire, key.gameObject);
							break;
						case "tramplin_barrel":
							KillTramplinBarrel(DamageType.Fire, key.gameObject, key);
							break;
						case "bat":
							KillBat (DamageType.Fire, key.gameObject, key);
							break;
					}
				}
			}
		} else {
			// With no target, a floor hit ahead gives the impact effect its spot.
			is_hit_successful = false;
			Vector3 start_point = gun_effect_trans.position;

			RaycastHit hit;
			if (Physics.Raycast (start_point, mytrans.forward, out hit, 20f, 1 << (int)Physics_layers.floor)) {
				key = hit.collider.gameObject.transform;
				targets.Add (key, hit);
				hit_point = hit.point;

				if (weapon_type == Weapon.Gun) {
					if (bullet_impact_ground != null) {
						bullet_impact_ground.transform.position = hit_point;
						bullet_impact_ground.PlayParticle ();
					}
				}
			}
		}

        ImpulsePseudoBody(1f);

		if (weapon_type == Weapon.Gun) {
			SoundScript.PlaySound (SoundScript.Gun);

			// The muzzle point leads by speed/70, 2 units at 140, so trails start ahead of a
			// moving car.
			Vector3 fire_point = gun_effect_trans.position + mytrans.forward * CurrentSpeed / 70;

			fire_direction = (is_hit_successful) ? (hit_point - fire_point).normalized : mytrans.forward;

            // The gun fires 3 bursts, trails on the first two, each 0.1 seconds of real time
            // apart. Real time keeps the bursts going when the tutorial has stopped time.
            while (count > 0) {
				
				if (gun_effect != null) {
	                gun_effect.Emit (5);
				}
				if ((int)Main.GraphicsQuality > 0) {
					switch (count) {
					case 3:
						bullet_1.transform.position = fire_point;
						bullet_1.PlayTrail ();
						break;
					case 2:
						bullet_2.transform.position = fire_point;
						bullet_2.PlayTrail ();
						break;
					}
				}

				bool is_vibro_start = false;
				float pauseEndTime = Time.realtimeSinceStartup + 0.1f;
				while (Time.realtimeSinceStartup < pauseEndTime)
				{
					if (count == 2 && !is_vibro_start && Time.realtimeSinceStartup > pauseEndTime - 0.06f) {
						is_vibro_start = true;
						if (!Application.isEditor && !is_nitro_effect && !TouchSense.is_vibro_init_failed && TouchSense.is_vibro_enabled) {
							TouchSense.instance.playBuiltinEffect (22);
						}
					}

					yield return null;
				}
				count--;
			}
		} else if (weapon_type == Weapon.Fire) {
			// Fire and electro weapons show one beam to the aim point, vibrate partway through,
			// and hide it after 0.3 seconds.
			SoundScript.PlaySound (SoundScript.GunFire);

			fire_laser.hit_point = hit_point;
			fire_laser.lineRenderer.enabled = true;
			fire_laser.Raycast ();
			fire_laser.gameObject.SetActive (true);

			yield return new WaitForSeconds(0.18f);

			if(!Application.isEditor && !is_nitro_effect && !TouchSense.is_vibro_init_failed && TouchSense.is_vibro_enabled){
				TouchSense.instance.playBuiltinEffect (43);
			}
			yield return new WaitForSeconds(0.12f);

			fire_laser.gameObject.SetActive (false);
		} else if (weapon_type == Weapon.Electro) {
			SoundScript.PlaySound (SoundScript.GunElectro);

			electro.hit_point = hit_point;
			electro.lineRenderer.enabled = true;
			electro.Raycast ();
			electro.gameObject.SetActive (true);

			yield return new WaitForSeconds(0.15f);

			if(!Application.isEditor && !is_nitro_effect && !TouchSense.is_vibro_init_failed && TouchSense.is_vibro_enabled){
				TouchSense.instance.playBuiltinEffect (31);
			}

			yield return new WaitForSeconds(0.15f);

			electro.gameObject.SetActive (false);
		}
		firePressed = false;

        Debug.Log("___________Fireend#########################");

	}
                      
	#endregion

	#region VIBRO

	float next_vibro_time = 0;
	bool is_vibro_started = false;
	/// <summary>
	/// Queues an explosion vibration vibro_delay seconds ahead, which Update starts. It is skipped
	/// in the editor and during nitro.
	/// </summary>
	public void VibroExplosion(){
		if (!Application.isEditor && !is_nitro_effect && !TouchSense.is_vibro_init_failed && TouchSense.is_vibro_enabled) {
			is_vibro_started = false;
			next_vibro_time = Time.time + vibro_delay;
		}
	}

	void VibroExplosionStart(){
		if (!Application.isEditor) {
			TouchSense.instance.playBuiltinEffect(80);
		}
	}

	public static void VibroStop(){
	}
	#endregion
                      
	/// <summary>
	/// Swings the camera along z in three sine cycles of about 0.11 seconds each, with amplitude
	/// halving from 0.6. maximumDeltaTime is held at 0.02 meanwhile and restored at the end.
	/// Ignored while another shake runs or after game over.
	/// </summary>
	IEnumerator CameraShake()
	{
		if (!isShake && !is_gameover) {
			isShake = true;

			float last_max_delta = Time.maximumDeltaTime;
			Time.maximumDeltaTime = 0.02f;

			float hitTime = Time.time;
			int shakeCounter = 3;
			float shakeDistance = 0.6f;

			while(shakeCounter > 0)
			{
				float timer = (Time.time - hitTime) * 55;
				float shake = Mathf.Sin(timer) * shakeDistance;

				newPos = new Vector3 (distance, mytrans.position.y + distance / 4, mytrans.position.z - max_dist / distance - camera_z_pos + shake);
				camtrans.position = newPos;

				if(timer > Mathf.PI * 2)
				{
					hitTime = Time.time;
					shakeDistance *= 0.5f;
					shakeCounter--;
				}
				yield return null;
			}

			Time.maximumDeltaTime = last_max_delta;

			isShake = false;

		}
	}

	/// <summary>
	/// Wrecks the car once. It works out whether a revive can be offered, throws wheels and gadgets
	/// with explosion force, swaps body materials to the crashed look, then opens the revive window
	/// or Finish. A crash after the finish line is ignored except on level 0.
	/// </summary>
	public void DestroyWheels(bool is_can_revive){
		if (!is_destroyed_wheels) {

			if (is_finished && Main.current_level != null && Main.current_level.id > 0) {
				return;
			}



			if (is_can_revive) {
				// A revive needs more than 250 fuel, a reward ad and an expired revive cooldown.
				if (fuel > 250 && Menu.I != null && Menu.I.adv_contoller.IsRewardAvailable() && Menu.I.ReviveCooldown ()) {
					is_revive_available = true;
				}
			}

			is_destroyed_wheels = true;
			is_gameover_with_crush = true;

			CarDamage (10000);

			if(smoke_damage_low_hp != null){
	    		smoke_damage_low_hp.SetActive (false);
	    	}




			ShowHint (Translate.I.DoTranslate("CRASH_1"), HintType.big, false, true);
	    	SoundScript.PlayVoice (SoundScript.Crush1Voice);

	    	if ((int)Main.GraphicsQuality > 0) {
	    		ShowHint ("", HintType.blood, false);
	    	}

	    	StartCoroutine ("CameraShake");			    	
	    	VibroExplosion ();

	    	GameObject expl_go = Instantiate (Main.I.expl_big, mytrans.position, Quaternion.Euler (0, -50, 0));
	    	if (expl_go.transform) {
	    		instance_expl_big = expl_go.transform;
	    	}
	    	
	    	SoundScript.PlaySound (SoundScript.Explosion);
	    	myaudio.Stop ();

			if (Main.current_level != null && Main.current_level.is_transport) {
				DestroyFuelCanisters ();
			}

	    	// Wheel colliders are disabled so the body falls onto the ground.
	    	for (int i = 0; i < wheels.Length ; i++) {
	    		ExplForce(wheels[i].transform, 150, 500, false, true);
	    		wheels[i].col.enabled = false;
	    	}

	    	car_materials_for_revive.Clear();
	    	MeshRenderer[] mesh_refs = gameObject.GetComponentsInChildren<MeshRenderer>();
	    	// Body renderers off the wheel layer get the crashed material on every slot. Their
	    	// shared materials are saved first when a revive is possible.
	    	foreach (MeshRenderer mr in mesh_refs) {
	    		if (mr.gameObject.layer != (int)Physics_layers.wheel) {
						Material[] mats = mr.materials;
					if (is_revive_available) {
	    					car_materials_for_revive.Add (mr, mr.sharedMaterials);
	    				}
	    				for (int i = 0; i < mats.Length; i++) {
	    					mats[i] = Main.I.crashed_car;
	    				}
	    				mr.materials = mats;
	    		}
	    		
	    	}

	    	if (is_nitro && is_nitro_destroy && nitro_go != null) {
	    		ExplForce(nitro_go.transform, 30, 60, true, false);
	    	}

	    	if (is_armor && armor_go != null) {
	    		ExplForce(armor_go.transform, 300, 400, true, false);
	    	}

			if (is_armor && armor_rotate != null && armor_go.transform != armor_rotate) {
				ExplForce(armor_rotate, 150, 200, true, false);
	    	}

	    	if (is_gun) {
	    		if (gun_go != null) {
	    			ExplForce(gun_go.transform, 100, 200, true, false);
	    		}
	    		if (gun_go_2 != null) {
	    			ExplForce(gun_go_2.transform, 100, 200, true, false);
	    		}
	    	}

	    	
			// Ghost races never offer a revive.
			if (is_revive_available && !is_play_with_ghost) {
				if (!is_gameover) {
					isAddFuelState = false;
					StartCoroutine (ReviveWindow ());
				}
			} else if (!is_gameover) {
				StartCoroutine (Finish ());
			}
		}
    }

	/// <summary>
	/// Stops input at once, then opens the revive window 3 seconds later with a 9-second countdown
	/// that Update runs.
	/// </summary>
	IEnumerator ReviveWindow()
	{
		is_gameover = true;
		accel = 0;
		steer = 0;
		yield return new WaitForSeconds (3f);
		revive_timer = Time.time + 9;
		Menu.I.w_revive.Show (false);
	}

	/// <summary>
	/// Undoes a wreck or an empty tank. It refuels when the revive was for fuel, or clears bombs
	/// within 15 units after a crash. It then rebuilds wheels, materials and gadgets, sets the car
	/// upright 1 unit higher, and resumes with a 10-second grace before the too-slow check.
	/// </summary>
	public void ReviveCar()
	{
        if (isAddFuelState)
        {
            AddFuel();
        }

        if(!isAddFuelState){
			GameObject[] bomb_gos = GameObject.FindGameObjectsWithTag("bomb");
			for (int i = 0; i < bomb_gos.Length; i++) {
				if (Vector3.Distance (bomb_gos [i].transform.position, mytrans.position) < 15) {
					Destroy (bomb_gos [i]);
				}
			}
		}


		// Visual wheels hidden by ExplForce come back and their colliders turn on again.
		for (int i = 0; i < wheels.Length ; i++) {
			wheels[i].transform.gameObject.SetActive(true);
			wheels[i].col.enabled = true;
		}

		for(int i = 0; i < car_destroy_parts_go.Count; i++){
			Destroy(car_destroy_parts_go[i]);
		}

		foreach (KeyValuePair<MeshRenderer, Material[]> entry in car_materials_for_revive) {
			if (entry.Key != null) {
				entry.Key.materials = entry.Value;
			}
		}



		if (is_nitro && is_nitro_destroy && nitro_go != null) {
			nitro_go.SetActive(true);
		}

		if (is_armor && armor_go != null) {
			armor_go.SetActive(true);
		}

		if (is_armor && armor_rotate != null && armor_go.transform != armor_rotate) {
			armor_rotate.gameObject.SetActive(true);
		}

		if (is_gun) {
			if (gun_go != null) {
				gun_go.SetActive(true);
			}
			if (gun_go_2 != null) {
				gun_go_2.SetActive(true);
			}
		}

		mytrans.rotation = Quaternion.identity;
		Vector3 pos = mytrans.position;
		pos.y += 1f;
		mytrans.position = pos;

		too_slow_time = Time.time + 10;
		is_gameover = false;
		is_destroyed_wheels = false;
		is_revive_available = false;
		// A revived run is never saved as a ghost.
		is_record_path = false;

		myaudio.Play();
		Menu.I.ReviveSetTime ();
		Menu.I.w_gameplay.Show (false);
	}

	/// <summary>
	/// A timer of 0 makes Update's countdown skip the automatic cancel.
	/// </summary>
	public void ReviveResetTimer(){
		revive_timer = 0;
	}

	/// <summary>
	/// Throws one part off the car. When a revive is possible, a detached clone is thrown and the
	/// original hidden, so ReviveCar can restore it. The thrown part gets a Rigidbody, a collider,
	/// optional DynamicObstacle, and a random explosion force from 1 unit below the car.
	/// </summary>
	void ExplForce(Transform _original_trans, int min_force, int max_force, bool is_add_DynamicObstacle, bool is_wheels){
		Transform trans;
		if (is_revive_available) {
			GameObject go_temp = Instantiate (_original_trans.gameObject, mytrans);
			go_temp.transform.parent = null;
			_original_trans.gameObject.SetActive (false);

			trans = go_temp.transform;
			car_destroy_parts_go.Add (go_temp);
		} else {
			trans = _original_trans;
		}

		trans.gameObject.AddComponent<Rigidbody>();
		if (trans.gameObject.GetComponent<Collider> () != null) {
			trans.gameObject.GetComponent<Collider> ().enabled = true;
		} else {
			if (is_wheels) {
				// A mirrored wheel (negative x scale) is unmirrored and turned 180 degrees before
				// a BoxCollider is added.
				if (Mathf.Sign (trans.localScale.x) < 0) {
					Vector3 scale = trans.localScale;
					scale.x *= -1f;
					trans.localScale = scale;

					Quaternion rot = trans.localRotation;
					trans.localRotation = rot * Quaternion.Euler (0, 180, 0);
				}
			}
			trans.gameObject.AddComponent<BoxCollider>();
		}
		if (is_add_DynamicObstacle) {
			trans.gameObject.AddComponent<DynamicObstacle>();
		}
		trans.gameObject.GetComponent<Rigidbody>().AddExplosionForce (Random.Range(min_force, max_force), mytrans.position - Vector3.up * 1, 1000);
		trans.gameObject.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
	}

    /// <summary>
    /// Applies throttle and brakes to the wheel colliders and moves the visual wheels onto their
    /// colliders. The accel parameter hides the static field, so changes here stay local. A wrecked
    /// car is skipped entirely.
    /// </summary>
    public void HandleMotor(float accel)
    {
        if (!is_destroyed_wheels)
        {
			// Over the cap, throttle is dropped. Nitro-level accel gets 10 more before the cut.
			if (CurrentSpeed > (accel > 1 ? max_speed + 10 : max_speed)) {
				accel = 0;
			}


			float dt = Time.fixedDeltaTime;

			bool is_brake = false;

			// Negative accel brakes at torque/2, 280 for a torque of 560. Coasting above 15 drags
			// at torque/70, 8 at that torque.
			if(accel < 0)
			{
				is_brake = true;
				brakeTorque = torque / 2f;
				accel = 0;
			}
			else if(accel == 0)
			{
				if(CurrentSpeed > 15)
				{
					is_brake = true;
					brakeTorque = torque / 70f;
				}
			}



			float aTorque = 0f;
			int wheels_on_floor = 0;
			foreach (WheelData j in wheels)
			{
				WheelCollider collider = j.col;
				Vector3 pos;
				Quaternion quat;

				// Visual wheels copy the collider pose first; in races their height is then
				// corrected below.
				j.col.GetWorldPose(out pos, out quat);

				j.transform.position = pos;
                j.transform.rotation = quat;
				if (!Menu.is_garage)
				{
					Vector3 pos_tmp = j.transform.localPosition;

					WheelHit hit;
					if (collider.GetGroundHit(out hit))
					{
						if (j == wheels[0] || j == wheels[2]) {
							// Only wheels[0] and wheels[2] make dust, and never on ground tagged
							// "no_dust".
							if (hit.collider.tag == "no_dust") {
								j.need_dust = false;
							} else {
								j.need_dust = true;
							}
						}

						// Distance from the ground hit to the wheel center along the car's up
						// axis. Lowering by that minus the radius puts the wheel's bottom on the
						// ground: 1.3 with radius 1 lowers it 0.3. The wheel never rises above
						// startPos.
						float suspensionDist = Vector3.Dot(j.transform.position - hit.point, mytrans.up);
						pos_tmp.y -= (suspensionDist - collider.radius);

						j.floorcontact = true;
						wheels_on_floor++;

						if (suspensionDist < 0.25f && Time.time - last_time_suspension > 0.5f) {
							last_time_suspension = Time.time;
						}
						if (pos_tmp.y > j.startPos.y) {
							pos_tmp.y = j.startPos.y;
						}
					}
					else
					{
						// An airborne wheel eases down toward full extension at 3 per second and
						// counts as off the floor.
						pos_tmp.y = Mathf.Lerp (pos_tmp.y, j.startPos.y - suspensionDistance, dt * 3);

						j.transform.localPosition = pos_tmp;
						j.need_dust = false;
						j.floorcontact = j.need_dust;
					}
					j.transform.localPosition = pos_tmp;
				}
			}
			// Torque needs at least 2 wheels grounded. Torque 560, accel 1 and 4 wheels give
			// 340.48 / 4 = 85.12 per wheel.
			if (wheels_on_floor >= 2) {
			//average torque
				aTorque = 3040 * torque / 5000f * accel / wheels_count;
			}

			foreach (WheelData j in wheels)
			{
				// accel multiplies again here, so nitro at 1.02 gives each wheel about 4% more
				// than full throttle.
				j.col.motorTorque = aTorque * accel;
				j.col.brakeTorque = !is_brake ? 0 : brakeTorque;
			}
		}
	}

    /// <summary>
    /// Garage wheel placement: each wheel is lowered until its bottom meets the floor found by a
    /// 2-unit ray down from its collider.
    /// </summary>
    private void UpdateSuspensionGarage()
    {
        for (int i = 0; i < wheels.Length; i++)
        {
            WheelCollider wheelCollider = wheels[i].col;
			RaycastHit raycastHit;
			if (Physics.Raycast(wheels[i].col_transform.position, -mytrans.up, out raycastHit, 2f, 1<<(int)Physics_layers.floor))
            {
                Vector3 localPosition = wheels[i].transform.localPosition;
                localPosition.y -= Vector3.Dot(wheels[i].transform.position - raycastHit.point, mytrans.up) - wheelCollider.radius;
                wheels[i].transform.localPosition = localPosition;
            }
        }
    }

	/// <summary>
	/// Lights the checkpoint's lamp and the camera's flares. In survival mode it also grants 400
	/// fuel, 20% nitro up to the maximum, 10 rounds and full health.
	/// </summary>
	void CheckPoint(GameObject go, bool is_survive){
		SoundScript.PlaySound (SoundScript.SignCrush);

		Checkpoint cp = go.GetComponent<Checkpoint> ();
		if (cp) {
			cp.lamp.SetActive (true);
		}

		if(camera_main != null){
			FlareLayer camera_flares = camera_main.GetComponent <FlareLayer>();
			if(camera_flares != null)
				camera_flares.enabled = true;
		}

		if (is_survive) {
			SoundScript.PlayVoice (SoundScript.CheckpointVoice);
			ShowHint (Translate.I.DoTranslate("CHECKPOINT"), HintType.big_top, false, true);
	    	AddFuel (400);
			nitro += max_nitro * 0.2f;
			if(nitro > max_nitro){
				nitro = max_nitro;
			}
			GunAmmo += 10;
	    	health = start_health;
	    	CarDamage (0);
		}
	}

	/// <summary>
	/// Adds fuel and clears the low-fuel state and icon once fuel is back at or above
	/// fuel_low_value.
	/// </summary>
	void AddFuel(int value){
		fuel += value ;
		if (is_low_fuel && fuel >= fuel_low_value) {
			is_low_fuel = false;
			Menu.I.fuel_icon.material = Main.I.gameplay_gui_default;
		}
	}

	public void FinishVoid(){
		StartCoroutine (Finish());
	}

	/// <summary>
	/// Ends the run. It awards coins and saves scores, distances, HP, attempts, achievements and
	/// ghost times, plays the finish type's scene by driving accel over time, fades the audio, and
	/// fills and shows the results window.
	/// </summary>
	IEnumerator Finish()
	{
    	race_time = 0;
    	int delta_time = 0;
    	int new_distance = 0;
    	int last_distance = 0;
    	int best_distance = 0;
		bool is_save_replay = false;
		bool is_new_record_time_in_ghost = false;
		int last_car_hp = Car.GetHP (-1);
		int last_points = (Main.current_level != null) ? Main.current_level.GetCurrentPoints() : 0;
		int last_fuel_canisters = 0;
		int final_coins = 0;
		bool is_good_car = false;

		if (is_finished) {
			finish_time = Time.time;
		}

		// is_gameover makes Controls leave accel alone, so the scene below drives the car.
		is_gameover = true;
    	accel = 0;
    	steer = 0;

    	Main.DebugLog ("Finished. Dist: " + car_real_distance + ", Fuel: " + fuel + " (" + ((fuel / max_fuel) * 100) + "%)");

		if(Menu.I != null && Main.current_level != null){

			// The good car is the one whose id is the level id minus 1. Distances, HP, tasks and
			// records are only saved for it.
			is_good_car = Main.current_car_id == Main.current_level.id - 1;

			// Coins are points scaled by the saved HP percent, doubled with the doubler: 250
			// points at 80% give 200, or 400 doubled.
			final_coins = Mathf.RoundToInt(points * (last_car_hp / 100f)) * (!Menu.is_coins_doubler ? 1 : 2);

			if (WindowGUI.current == Menu.I.w_help) {
				TutorialTaskCancel ();
			}

			if (Main.current_level.id == 0 && is_finished && last_points == 0 && final_coins < Main.I.cars [0].price) {	//first start game
				final_coins = Main.I.cars [0].price;
			}

			Menu.I.AddCoins (final_coins, "Reward", "Level_" + Main.current_level.id);

			if (Main.current_level.is_transport && is_finished) {
				// The canister bonus is added after coins were counted, so it raises the saved
				// score but not the coins.
				points += fuel_canister_count * points_for_fuel_canister;
			}

			if (is_finished || Main.current_level.is_survive) {
				if (points > last_points) {
					Main.current_level.SetPoints (points);
				}
			}

			if (Main.current_level.is_halloween) {
				if (pumpkins_kill > Main.current_level.GetPumpkins ()) {
					Main.current_level.SetPumpkins (pumpkins_kill);
				}

				int last_total_attemps = Level.GetTotalHalloweenAttemps ();
				last_total_attemps++;
				Level.SetTotalHalloweenAttemps (last_total_attemps);
				if (!Menu.is_magnet_pumpkins && (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY)) {
					// A popup flag is raised on the 5th, 15th and 30th halloween attempt.
					switch (last_total_attemps) {
					case 5:
					case 15:
					case 30:
						Menu.is_halloween_pack_show_popup = true;
						break;
					}
				}
			}

			if (Main.current_level.is_transport) {
				if (is_finished) {
					last_fuel_canisters = Main.current_level.GetFuelCanisters ();
					if (fuel_canister_count > last_fuel_canisters) {
						Main.current_level.SetFuelCanisters (fuel_canister_count);
					}

					if(last_fuel_canisters == 0){
						Main.current_level.IncrementAttempts ();
					}
				} else {
					fuel_canister_count = 0;
					Main.current_level.IncrementAttempts ();
				}

			}

			if (Main.current_level.id == 0) {
				Menu.is_show_intro_1 = is_finished && last_points == 0;
			}

			// A finished run counts the full track length. Otherwise the furthest z reached is
			// rounded.
			if (level_length != 0 || Main.current_level.is_survive) {
				new_distance = Mathf.RoundToInt (car_real_distance);
				if (is_finished && level_length != 0) {
					new_distance = level_length;
				}

				if (Main.current_level.is_survive || is_good_car) {
					last_distance = best_distance = Main.current_level.GetDistance ();

					if (new_distance > last_distance) {
						Main.current_level.SetDistance (new_distance);
						best_distance = new_distance;
					}
				}

				if (Main.current_level.is_random_lvl && last_distance == 0) {
					Main.current_level.CheckRandomLvlNotificatons ();
				}
			}

			//HP
			int best_hp = (int)Mathf.Lerp (100, Car.middle_hp, (float)new_distance / level_length);

			if (is_good_car || Main.current_car_id == Main.I.cars.Length - 1) {
				if (best_hp < last_car_hp || (is_finished && Car.min_hp < last_car_hp)) {
					Car.SetHP (!is_finished ? best_hp : Car.min_hp);
				}
			}


			//ACHIVEMENTS
			Achievement.SaveCount(1, zombies_kill);
			Achievement.SaveCount(3, birds_kill);
			Achievement.SaveCount(2, total_flips);
			if (is_gameover_with_crush) {
				Achievement.SaveCount (10, 1);
			}
			if (is_finished && Main.current_level.is_random_lvl) {
				Achievement.SaveCount (13, 1);
			}

			if (last_points == 0) {
				if ((Main.current_level.id <= 8 && is_good_car) || Main.current_level.is_extreme || Main.current_level.is_halloween) {
					int total_plays = Main.current_level.IncrementAttempts();

					if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE || BridgePHP.sn == SN_PLATFORM.AMAZON) {
						if (Main.current_level.id == 1) {	//STARTER PACK
							if (!is_finished && !Main.HAS_KeyPlayersPrefs ("d6")) {	//starter_pack
								if (total_plays >= 3) {//SHOW STARTER PACK
									Menu.is_starter_pack = true;
								}
								if (total_plays == 3 || total_plays == 7) {
									Menu.is_starter_pack_show_popup = true;
								}
							} else {
								Menu.is_starter_pack = false;
							}
						} else if (Main.current_level.id == 2 && BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY) {
							if (is_finished) {
								Menu.is_promo_pack3_show = true;
							} else {
								if (!is_finished && total_plays == 2 && !Main.HAS_KeyPlayersPrefs("d6")) {
									Menu.is_promo_pack4_show = true;
								}
							}
						} else if (Main.current_level.id == 3) {	//SPECIAL_PACK_2
							if (!is_finished && !Main.HAS_KeyPlayersPrefs ("d7")) {
								if (total_plays >= 2) {
									Menu.is_special_pack_2 = true;
								}
								if (total_plays == 2 || total_plays == 7) {
									Menu.is_special_pack_2_show_popup = true;
								}
							} else {
								Menu.is_special_pack_2 = false;
							}
						}						
					}

					if (is_finished && Fuel.I != null) {
						Fuel.I.IncreaseFuel(Mathf.RoundToInt(Fuel.fuel_max * 0.3f));
					}
				}
			}

			if (is_finished) {
				Menu.is_load_map = true;
				if (last_points == 0) {
					Level.last_finished = Main.current_level.id;
				}

				if (Main.current_level.tasks.Length == 3 && is_good_car) {
	                Level.SetTaskValue (TaskType.ZombiesKill, zombies_kill);
	                Level.SetTaskValue (TaskType.BirdsKill, birds_kill);
	                Level.SetTaskValue (TaskType.Flips, total_flips);
	            }
					
				// Race time in hundredths of a second: 75.4 seconds gives 7540.
				race_time = Mathf.RoundToInt ((finish_time - start_time) * 100);

				if (ReplayController.I != null) {
					int current_level_replay_time = Main.current_level.GetRaceTime ();
					Main.DebugLog ("Race time: " + race_time + ", old_race_time: " + current_level_replay_time);

                    if (Main.current_level.is_playable_with_ghost && is_record_path)
                    {
						
						// Ghost replays are kept only for races over 60 seconds that beat the
						// saved time or have none.
						if (race_time / 100f > 60) {
							if (race_time < current_level_replay_time || current_level_replay_time == 0) {
								is_save_replay = true;
								Main.current_level.SetRaceTime (race_time);
								Main.current_level.SetReplayPointsTEMP (points);
								Main.current_level.SetReplayPathTEMP (ReplayController.I.GenerateJsonPath ());
								is_new_record_time_in_ghost = true;
							}

							if (is_play_with_ghost && ReplayController.current_replay != null) {
								Main.DebugLog ("current_replay.time: " + ReplayController.current_replay.time);
								// Negative delta_time means the player beat the ghost.
								delta_time = race_time - ReplayController.current_replay.time;
								Main.DebugLog ("Win: " + (race_time < ReplayController.current_replay.time));
								if (delta_time < 0) {
									Achievement.SaveCount (7, 1);
								}
								Achievement.SaveCount (14, 1);
							}
						} else {
							Main.DebugLogError ("Very short level - not write ghost.");
						}
					}
					
				}

				if (Menu.counter_rate_me != -1) {
					if (last_points == 0 && Main.current_level.is_playable_with_ghost) {
						Menu.counter_rate_me = 10;
					}else{
						Menu.counter_rate_me += 2;
					}

					Menu.is_already_show_rate_me = true;
				}

				if (ReplayController.I != null && is_play_with_ghost && Main.current_level.is_playable_with_ghost) {
					Main.AnalyticsLevel (LevelStatus.Complete, points, true, (delta_time >= 0) ? "loss" : "win");
				} else {
					Main.AnalyticsLevel (LevelStatus.Complete, points);
				}	

				if (last_points == 0) {
					if ((Main.current_level.id <= 8 && is_good_car) || Main.current_level.is_extreme || Main.current_level.is_halloween) {
						Main.AnalyticsLevelCompleteAttempts ();
					}
				}
				if (last_fuel_canisters == 0 && fuel_canister_count > 0 && Main.current_level.is_transport) {
					Main.AnalyticsLevelCompleteAttempts ();
				}
			} else {
				float progress_dist_value = Mathf.Clamp(((float)new_distance / level_length) * 100, 0, 100);
				if (ReplayController.I != null && is_play_with_ghost && Main.current_level.is_playable_with_ghost) {
					Main.AnalyticsLevel (LevelStatus.Fail, points, true, "loss", (int)progress_dist_value);
				} else {
					Main.AnalyticsLevel (LevelStatus.Fail, points, false, string.Empty, (int)progress_dist_value);
				}
			}
		}

		if (is_finished) {
			Finish finish_script = finish_collider.GetComponent<Finish> ();
			if (finish_script) {

				// Each finish type scripts the last seconds through accel. Values of 1.02 and up
				// push forward with no fuel burn, values in between burn fuel, and -1 brakes.
				switch (finish_script.type) {
				case FinishType.tutorial:
					if (CurrentSpeed < 40) {
						accel = 1.05f;
					} else {
						accel = 0.5f;
					}
					if (finish_script.obj_for_activate != null) {
						water_splash = finish_script.obj_for_activate;
					}

					yield return new WaitForSeconds (1f);
					accel = 0f;
					break;
				case FinishType.tunnel:
					accel = 1.5f;
	   			
	   				yield return new WaitForSeconds (1f);
	   				CreateScreenShot ();
					accel = 0f;
					break;
				case FinishType.bunker_standart:
					SoundScript.PlaySound (SoundScript.Beep);
					accel = -1f;
					yield return new WaitForSeconds (0.8f);
					accel = 1.3f;
					finish_script.OpenDoors ();
					CreateScreenShot ();
					yield return new WaitForSeconds (2f);
					accel = -1;
					finish_script.CloseDoors ();
					break;
				case FinishType.forest_camp:
					accel = 1.1f;
					yield return new WaitForSeconds (1f);
					CreateScreenShot ();
					break;
				case FinishType.air_balloon:
					if (CurrentSpeed < 30) {
						accel = 1.4f;
					} else if (CurrentSpeed < 50) {
						accel = 1.25f;
					} else if (CurrentSpeed < 65) {
						accel = 1;
					} else {
						accel = 0.9f;
					}
					yield return new WaitForSeconds (3f);

					if (CurrentSpeed > 5f) {
						yield return new WaitForSeconds (1f);
					}

					accel = 0;
					if (finish_script.obj_for_activate) {
						AirBalloon balloon = finish_script.obj_for_activate.GetComponent<AirBalloon> ();
						if (balloon) {
							balloon.enabled = true;
							balloon.Activate ();
						}
					} else {
						Main.DebugLogError ("Not find air_balloon.");
					}


					break;
				case FinishType.plane_an_72:
					accel = 0.5f;

					yield return new WaitForSeconds (4f);

					break;
				case FinishType.tank:
					accel = 1.1f;
					yield return new WaitForSeconds (1.5f);
					finish_script.TankFire ();
					CreateScreenShot ();
					break;
				case FinishType.barge:
					accel = 1f;
	      			
	      			yield return new WaitForSeconds (1.5f);

					accel = 0f;
					if (finish_script.obj_for_activate) {
						Barge barge = finish_script.obj_for_activate.GetComponent<Barge> ();
						if (barge) {
							barge.enabled = true;
						}
						SoundScript.PlaySound (SoundScript.ForestShip);
					}

					yield return new WaitForSeconds (1f);
					break;
				case FinishType.mi6:
					accel = 1f;
					yield return new WaitForSeconds ((CurrentSpeed < 20) ? 3f : 1.5f);

					accel = 0f;
					if (finish_script.obj_for_activate) {
						Helicopter helicopter = finish_script.obj_for_activate.GetComponent<Helicopter> ();
						if (helicopter) {
							helicopter.enabled = true;
						}
					}

					yield return new WaitForSeconds(1f);
					break;
				case FinishType.space_rocket:
					additional_finish_max_dist = 4.5f;
					accel = 1f;
					if (myaudio.isPlaying) {
						StartCoroutine (Main.I.FadeAudio (myaudio, 1f, Fade.Out));
					}
					if (SoundScript.RaceMusic.isPlaying) {
						StartCoroutine (Main.I.FadeAudio (SoundScript.RaceMusic, 1f, Fade.Out));
					}
					SoundScript.PlaySound (SoundScript.FinalScene);
					yield return new WaitForSeconds (1.2f);

					CreateScreenShot ();
					yield return new WaitForSeconds (1);

					accel = 0;

					if (finish_script.obj_for_activate) {
						camtrans.gameObject.SetActive (false);
						SpaceRocket rocket = finish_script.obj_for_activate.GetComponent<SpaceRocket> ();
						if (rocket) {
							rocket.enabled = true;
						}
					}

					if (Menu.I != null) {
						Menu.I.w_gameplay.Hide ();
					}
					yield return new WaitForSeconds(12.4f);
					break;
				    
				case FinishType.forest_water:
					accel = 1.01f;
						Main.DebugLog (CurrentSpeed + " = " + accel);
					float wait_sec = CurrentSpeed > 50f ? 0.7f : (CurrentSpeed > 35f ? 1f : 2f);
					yield return new WaitForSeconds (wait_sec);
					accel = 0;
					break;
				case FinishType.transport_mode:
					accel = 0.8f;
					yield return new WaitForSeconds (5);
					accel = 0;


					yield return new WaitForSeconds(3);
					break;
				}
			}
		}

		// A finished run waits 1.2 + 1.5 seconds. A failed run waits 2, or 0 when a revive was
		// possible.
		float waiting_first = is_finished ? 1.2f : 0f;
		float waiting_second = is_finished ? 1.5f : (is_revive_available ? 0 : 2);

		if (waiting_first > 0) {
			yield return new WaitForSeconds(waiting_first);
		}


		if (myaudio.isPlaying) {
			StartCoroutine (Main.I.FadeAudio (myaudio, 1f, Fade.Out));
		}
		if (SoundScript.RaceMusic.isPlaying) {
			StartCoroutine (Main.I.FadeAudio (SoundScript.RaceMusic, 2f, Fade.Out));
		}
		

		CreateScreenShot ();
		yield return new WaitForSeconds(waiting_second);

		ClearHints ();
		is_show_results_window = true;

		if (Menu.I == null) {
			yield break;
		}

		if (Main.current_level == null) {
			yield break;
		}

		if (Fuel.I != null) {
			Fuel.I.enabled = true;
		}

		if ((is_finished && Main.current_level.id == 0) || Fuel.GetGlobalFuel () <= 0 || (is_finished && Main.current_level.is_random_lvl)) {
			Menu.I.restart_button.SetActive (false);
		} else {
			Menu.I.restart_button.SetActive (false);
		}

		if (is_finished && is_play_with_ghost) {
			SetDeltaTimeLabel (delta_time);
			Menu.I.complete_title_label.text = (delta_time >= 0) ? Translate.I.DoTranslate ("LOSS") : Translate.I.DoTranslate ("WIN");
			if (ReplayController.current_replay != null) {
				Menu.I.play_with_ghost_block.SetActive (true);
				string nicknames = BridgePHP.player.name + " <color=#EEBAB4FF>vs</color> \n" + ReplayController.current_replay.name;
				Menu.I.ghost_players_nicknames.text = nicknames;
			} else {
				Menu.I.play_with_ghost_block.SetActive (false);
			}
		} else {
			Menu.I.complete_delta_time_label.gameObject.SetActive (false);
			Menu.I.complete_title_label.text = Translate.I.DoTranslate ("RESULTS");
			Menu.I.play_with_ghost_block.SetActive (false);
		}

		// Survival has no track end, so its bar stays empty.
		float progress_dist_value_final = (float)new_distance / level_length;
		if (Main.current_level.is_survive) {
			progress_dist_value_final = 0;
		}

		Vector3 dist_scale = Menu.I.complete_distance_progress.localScale;
		dist_scale.x = Menu.complete_distance_progress_scale * progress_dist_value_final;
		Menu.I.complete_distance_progress.localScale = dist_scale;

		// The previous best appears as a marker only on a track partly driven before.
		if (last_distance != 0 && last_distance != level_length && !Main.current_level.is_survive) {
			float last_progress_value = (float)last_distance / level_length;
			Vector3 last_progress_pos = Menu.I.complete_distance_last_progress.localPosition;
			last_progress_pos.x = Mathf.Lerp (Menu.complete_distance_last_progress_start_pos, Menu.complete_distance_last_progress_end_pos, last_progress_value);
			Menu.I.complete_distance_last_progress.localPosition = last_progress_pos;
			Menu.I.complete_distance_last_progress.gameObject.SetActive (true);
		} else {
			Menu.I.complete_distance_last_progress.gameObject.SetActive (false);
		}

		Menu.I.complete_hp_block.gameObject.SetActive (false);
		Menu.I.complete_hp_value.text = last_car_hp + "%";
		Color hp_final_color = Color.Lerp (Color.red, Menu.I.shop_item_green, last_car_hp / 100f);
		Menu.I.complete_hp_value.color = hp_final_color;

		float progress_dist_value_perc = Mathf.Clamp (progress_dist_value_final * 100, 0, 100);
		Menu.I.complete_points_label.text = points.ToString ();
		Menu.I.complete_coins_label.text = "0";
		Menu.I.complete_coins_doubler_icon.SetActive (Menu.is_coins_doubler);
		Menu.I.complete_distance_label.text = (level_length == 0) ? "- - -" : string.Format ("{0:0.00} %", progress_dist_value_perc);
		Menu.I.complete_kill_zombies_label.text = zombies_kill.ToString () + (!Main.current_level.is_survive ? "/" + count_all_zombie_on_level : string.Empty);
		// Time shows as minutes:seconds, so 7540 hundredths read "1:15.40".
		Menu.I.complete_time_label.text = (race_time != 0) ? string.Format ("{0}:{1:00.00}", (int)(race_time / 100f) / 60, race_time / 100f % 60f) : "- - -";

		Menu.I.coins_rewarded_label.gameObject.SetActive (false);
		if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE || BridgePHP.sn == SN_PLATFORM.AMAZON) {
			// The rewarded offer is 20% of the coins rounded to a multiple of 5: 200 coins give
			// 40, and 230 give 45.
			Menu.coins_rewarded = (int)Mathf.Round (final_coins * 0.2f / 5f) * 5;
			if (!Menu.is_coins_doubler && Main.current_level.id != 0 && Menu.coins_rewarded >= 10 && Menu.I.adv_contoller.IsRewardAvailable ()) {
				Menu.I.coins_rewarded_label.gameObject.SetActive (false);
				Menu.I.CoinsRewardSetLabel ();
			}
		}

		if (!is_multiplayer) {


			// The default block shows on levels that are neither survival nor halloween, and on
			// those two only for PC_STEAM. The rating block shows for them on the other platforms,
			// except the two listed.
			Menu.I.complete_default_block.SetActive (!Main.current_level.is_survive
				&& !Main.current_level.is_halloween || ((Main.current_level.is_halloween || Main.current_level.is_survive) 
					&& BridgePHP.sn == SN_PLATFORM.PC_STEAM));

			Menu.I.complete_surv_rating_block.SetActive ((Main.current_level.is_survive || Main.current_level.is_halloween) 
				&& ( BridgePHP.sn != SN_PLATFORM.PREMIUM_NO_WWW && BridgePHP.sn != SN_PLATFORM.WEBGL_PORTALS && BridgePHP.sn != SN_PLATFORM.PC_STEAM));
			
			Menu.I.complete_multiplayer.SetActive (false);
		}

		if (Main.current_level.is_survive) {
			Menu.I.complete_surv_distance_label.text = "<color=#D9421EFF>" + new_distance + " " + Translate.I.DoTranslate ("METR") + "." + "</color>" + " " + "<color=#A65E1DFF>" + "(" + Translate.I.DoTranslate ("BEST").ToLower () + ": " + ((new_distance > last_distance) ? new_distance : last_distance) + " " + Translate.I.DoTranslate ("METR") + ".)</color>";

			Menu.I.complete_surv_distance_icon_block.SetActive (true);
			Menu.I.complete_time_icon_block.SetActive (false);
			Menu.I.pumpkin_icon_block.SetActive (false);
			Menu.I.transport_icon_block.SetActive (false);
		} else if (Main.current_level.is_halloween) {
			Menu.I.pumpkin_label.text = pumpkins_kill + "/" + Main.current_level.GetPumkinsMAX ();

			Menu.I.pumpkin_icon_block.SetActive (true);
			Menu.I.complete_surv_distance_icon_block.SetActive(false);
			Menu.I.complete_time_icon_block.SetActive (false);
			Menu.I.transport_icon_block.SetActive (false);
		} else if (Main.current_level.is_transport) {
			Menu.I.fuel_canister_label.text = fuel_canister_count + "/" + fuel_canister_count_max;

			Menu.I.transport_icon_block.SetActive (true);
			Menu.I.pumpkin_icon_block.SetActive (false);
			Menu.I.complete_surv_distance_icon_block.SetActive(false);
			Menu.I.complete_time_icon_block.SetActive (false);
		} else {
			Menu.I.complete_time_icon_block.SetActive (true);
			Menu.I.complete_surv_distance_icon_block.SetActive(false);
			Menu.I.pumpkin_icon_block.SetActive (false);
			Menu.I.transport_icon_block.SetActive (false);
		}

		Menu.I.UpdateAchievements ();
		Main.current_level.UpdateParams ();

		Menu.I.complete_stars_block.SetActive (is_finished && Main.current_level.tasks.Length > 1);
		// The mission-complete stamp needs the finish. Transport levels also need at least one
		// canister, and halloween and multiplayer runs never show it.
		Menu.I.mission_complete_stamp.gameObject.SetActive((is_finished && !is_multiplayer && !Main.current_level.is_halloween && !Main.current_level.is_transport) || (is_finished && Main.current_level.is_transport && fuel_canister_count >= 1));
		Menu.I.mission_failed_stamp.SetActive (Main.current_level.is_transport && fuel_canister_count == 0);

        if (!is_finished)
        {
            if (Main.current_level.id >= 1)
            {
                Menu.I.failTime += 1;
                PlayerPrefs.SetInt("Can_tordero", 1);
            }
        }

		// A new record is a longer survival distance, more points for the good car on a hand-made
		// level, or a new ghost time.
		bool is_new_record = false;
		if (Main.current_level.is_survive && new_distance > last_distance) {
			is_new_record = true;
		} else if (is_finished && is_good_car && points > last_points && !Main.current_level.is_random_lvl) {
			is_new_record = true;
		} else if (is_new_record_time_in_ghost) {
			is_new_record = true;
		}
		Menu.I.new_record_stamp.gameObject.SetActive (is_new_record);

		// On levels 1 to 8, a failed run with another car recommends the car whose index is the
		// level id minus 1.
		if(!is_finished && Main.current_level.id > 0 && Main.current_level.id <= 8 && !is_good_car && Main.I.cars.Length >= Main.current_level.id){
			Menu.I.recommended_car_block.SetActive (true);
			Menu.I.recommended_car_name.text = Main.I.cars [Main.current_level.id - 1].name;
		}else{
			Menu.I.recommended_car_block.SetActive (false);
		}

		if (Menu.I.capture_video_share != null) {
			Menu.I.capture_video_share.SetActive (false);
		}
		
	  	Menu.I.complete_screenshot_block.SetActive (false);

		Menu.I.doubleaward.SetActive (true);
		// On levels from 1 up, one run in four opens the five-reward block in place of the main
		// results block.
		if (Main.current_level.id >= 1 && Random.Range (0, 4) == 0) {
			Menu.I.isShowFive = true;
			Menu.I.complete_main_block.transform.localScale = Vector3.zero;
			Menu.I.FiveRewardBlock.SetActive (true);
			Menu.I.fiveTime = Time.time;
		} else {
			Menu.I.FiveRewardBlock.SetActive (false);
			Menu.I.isShowFive = false;
			Menu.I.complete_main_block.transform.localScale = Vector3.one;
		}
		Menu.I.w_complete.Show (false);
        Menu.I.adv_contoller.AdMobShow();
   
		if(Screenshoter.I != null){
			Screenshoter.I.complete_screenshot_renderer.gameObject.SetActive(false);
			if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE) {
				Screenshoter.I.ShowInCompleteSmallPreview();
			}
		}

		// Both coroutines run after this coroutine has returned, animating the HP badge and
		// counting up the coins.
		StartCoroutine(ShowHP (Menu.I.complete_hp_block));
	  	Menu.I.complete_hp_block.gameObject.SetActive (true);
	  	StartCoroutine(CountStatsAndStopVideo(Menu.I.complete_coins_label, final_coins));

        yield break;
    }

	/// <summary>
	/// Writes the gap to the ghost, in hundredths, as signed minutes:seconds: -250 shows
	/// "(-0:02.50)" in green, and a positive gap shows in red.
	/// </summary>
	void SetDeltaTimeLabel(float _delta_time){
		Menu.I.complete_delta_time_label.text = ((_delta_time < 0) ? "(-" : "(+") + 
			string.Format ("{0}:{1:00.00})", 
				(int)(Mathf.Sign(_delta_time) * _delta_time / 100f) / 60, 
				(Mathf.Sign(_delta_time) * _delta_time / 100f) % 60);
		Menu.I.complete_delta_time_label.color = (_delta_time < 0) ? Menu.I.color_green_text : Menu.I.color_red_bright_text;
		Menu.I.complete_delta_time_label.gameObject.SetActive (true);

	}

	/// <summary>
	/// Takes one race screenshot on the two mobile store platforms, if none was taken this race.
	/// </summary>
	void CreateScreenShot(){
		if (BridgePHP.sn != SN_PLATFORM.GOOGLE_PLAY && BridgePHP.sn != SN_PLATFORM.APP_STORE) {
			return;
		}

		if(Screenshoter.I != null && !Screenshoter.is_already_screenshoted_in_race){
			StartCoroutine (Screenshoter.I.Create ());
		}
	}

	/// <summary>
	/// After 0.6 seconds, pops the block toward 1.3 times its start scale for about 0.1 seconds,
	/// then eases it back; the loop ends after about 0.55 seconds.
	/// </summary>
	IEnumerator ShowHP(Transform tr){
		yield return new WaitForSeconds (0.6f);
			tr.localScale = new Vector3 (Menu.I.complete_hp_block_start_local_scale_x, Menu.I.complete_hp_block_start_local_scale_x, 1);
			tr.gameObject.SetActive (true);

			float start_scale = tr.localScale.x;
			float _time = 0;

		while (_time < 1.1f) {
			float scale = Mathf.Lerp(tr.localScale.x, (_time < 0.2f) ? start_scale * 1.3f : start_scale, Time.deltaTime * 10);
				tr.localScale = new Vector3 (scale, scale, 1);
				_time += Time.deltaTime * 2;

			yield return null;
		}
	}

	/// <summary>
	/// After 1.2 seconds, counts the label up from 0 toward value over about half a second.
	/// </summary>
	IEnumerator CountStatsAndStopVideo(TextMesh tm, int value){
		yield return new WaitForSeconds (1.2f);
		float _time = 0;
		while (_time < 1.1f) {
			tm.text = ((int)Mathf.Lerp(0, value, _time)).ToString();
			_time += Time.deltaTime * 2;

			yield return null;
		}
	}

	/// <summary>
	/// Stops every race sound and vibration, unpauses, optionally spends one global fuel, and
	/// reloads the current scene.
	/// </summary>
	public void Restart(bool is_use_fuel) {
		myaudio.Stop ();

		if (nitro_propeller != null) {
			SoundScript.Nitro2.Pause ();
		} else {
			SoundScript.Nitro1.Pause ();
		}

		SoundScript.RaceMusic.Stop ();
		if (SoundScript.FinalScene.isPlaying) {
			SoundScript.FinalScene.Stop ();
		}

		if (Menu.I != null) {
			if (!Application.isEditor && !TouchSense.is_vibro_init_failed && TouchSense.is_vibro_enabled) {
				TouchSense.instance.stopPlayingBuiltinEffect ();
			}
			Menu.I.adv_contoller.AdMobHide();
			is_started = false;
			Menu.I.ResumePause (false);

			if (Screenshoter.I != null) {
				Screenshoter.I.StopAnimateElement ();
			}
			if (is_use_fuel) {
				if (Fuel.I != null) {
					Fuel.I.DecreaseGlobalFuel ();
				}
			}
			Main.DebugLog ("Stop " + Time.time);
			Main.LoadLevel (SceneManager.GetActiveScene ().name, false);
		} else {
			Main.LoadLevel (SceneManager.GetActiveScene ().name, false);
		}
	}

	/// <summary>
	/// The last trigger handled. Entering it again right away is ignored.
	/// </summary>
	Collider last_trigger_collider = null;
	/// <summary>
	/// The finish trigger ends the run. Random, extreme and halloween levels also light it as a
	/// checkpoint. Any other trigger is switched off after its first hit and dispatched by tag.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (last_trigger_collider != other) {
		Transform tr = other.gameObject.transform;

		if (!is_gameover && other == finish_collider && !is_finished) {
			is_finished = true;
			if (Main.current_level != null) {
				if (Main.current_level.is_random_lvl || Main.current_level.is_extreme || Main.current_level.is_halloween) {
					CheckPoint (other.gameObject, false);
				}
			}

			StartCoroutine (this.Finish ());
		} else {
			other.enabled = false;
			last_trigger_collider = other;

			switch (other.gameObject.tag) {
			case "barrel":
			case "barrel_throw":
			case "barrel_big":
			case "barrel_with_corpses":
				KillBarrel (DamageType.Melee, other.gameObject, tr);
				break;
			case "zombie":
				KillZombie (DamageType.Melee, other.gameObject);
				break;
			case "wood_box_pack":
				KillWoodenBox (other.gameObject, tr);
				break;
			case "wood_barier":
				KillWoodenBarrier (other.gameObject);
				break;
			case "bird_spawn":
				SpawnBird (other.gameObject);
				break;
			case "bird":
				KillBird (other.gameObject);
				break;
			// A pit ends the run with a crash.
			case "yama":
				Destroy (other);
				if (!is_gameover) {
					SoundScript.PlayVoice (SoundScript.Crush2Voice);
					ShowHint (Translate.I.DoTranslate ("CRASH_2"), HintType.big, false, true);
					is_gameover_with_crush = true;
					StartCoroutine (this.Finish ());
					CarDamage (100);
				}
				break;
			case "finish_stop":
				// After the finish, this trigger brakes the car.
				if (is_finished) {
					accel = -1;
				}
				break;
			case "tramplin_crush":
				other.GetComponent<Tramplin> ().StartCrush ();
				Destroy (other);
				break;
			case "bomb":
				KillBomb (other.gameObject, tr.position, true);
				break;
			case "snow_man":
				KillSnowMan (DamageType.Melee, other.gameObject);
				break;
			case "bus":
				KillBus (other.gameObject);
				break;
			case "tramplin_barrel":
				KillTramplinBarrel (DamageType.Melee, other.gameObject, tr);
				break;
			case "checkpoint_endless":
				if (!is_gameover) {
					CheckPoint (other.gameObject, true);
				}
				break;
			case "water_tutorial":
				SoundScript.PlaySound (SoundScript.WaterSplash);
				if (water_splash == null) {
					Finish finish_script = finish_collider.GetComponent<Finish> ();
					water_splash = finish_script.obj_for_activate;
				}
				if (water_splash != null) {
					water_splash.transform.position = new Vector3 (mytrans.position.x, tr.position.y, mytrans.position.z);
					water_splash.SetActive (true);
				}
				if (!is_gameover) {
					// isShake is set here with nothing to clear it, so LateUpdate stops placing
					// the camera for the rest of the run. Drag 10 slows the car in the water, and
					// clearing armor_rotate stops its spin.
					isShake = true;
					StartCoroutine (this.Finish ());
					CarDamage (10000);

					if (smoke_damage_low_hp != null) {
						smoke_damage_low_hp.SetActive (false);
					}
				}

				rig.drag = 10;

				armor_rotate = null;

				break;

			case "tramplin_jumper":
				// Jump pads work only while the front wheel is off the ground: vertical speed is
				// zeroed, then 12 upward is added.
				if (!wheels [0].floorcontact) {
					TramplinJumper jumper = other.GetComponent<TramplinJumper> ();
					if (jumper != null) {
						jumper.Activate ();
						rig.velocity = new Vector3 (rig.velocity.x, 0, rig.velocity.z);
						rig.AddForce (Vector3.up * 12, ForceMode.VelocityChange);
						ShowExplosion (ObjectPullType.Expl_Plus_Small, jumper.expl_pivot_1.position, Quaternion.Euler (0, 100, 0));
						ShowExplosion (ObjectPullType.Expl_Plus_Small, jumper.expl_pivot_2.position, Quaternion.Euler (0, 100, 0)); 
						SoundScript.PlaySound (SoundScript.Explosion);
					}
				}
				break;
			case "tramplin_circle":
				TramplinCircle tc = other.GetComponent<TramplinCircle>();
				if (tc != null) {
					tc.Activate ();
					// A loop ramp discards flip progress, so the loop is not paid as flips.
					flip_step = FlipType.None;
					flips_temp = 0;
				}
				break;
			case "pumpkin":
				KillPumpkin (tr);
				break;
			case "bat":
				KillBat (DamageType.Fire, other.gameObject, tr);
				break;
			}
		}
		}
	}

	/// <summary>
	/// Resting floor contact above the car's origin while it is upside down over 140 degrees wrecks
	/// it, the same as on first contact.
	/// </summary>
	void OnCollisionStay(Collision collision){
		int layer = collision.gameObject.layer;
		if (layer == (int)Physics_layers.floor && angle_forward > 140 && collision.contacts.Length > 0) {
			ContactPoint cp = collision.contacts [0];
			if (mytrans.InverseTransformPoint (cp.point).y > 0 && angle_forward > 100) {
				DestroyWheels (false);
			}

		}

		CheckCollision (collision);
	}

	/// <summary>
	/// Floor contact above the car's origin while upside down over 140 degrees wrecks the car. An
	/// ice crystal's floor part is hit once per crystal, tracked through IceCrystal.last_crystal.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
		int layer = collision.gameObject.layer;
		switch (layer) {
		case (int)Physics_layers.floor:
			if (angle_forward > 140 && collision.contacts.Length > 0) {
				ContactPoint cp = collision.contacts [0];
				if (mytrans.InverseTransformPoint (cp.point).y > 0 && angle_forward > 100) {
					DestroyWheels (false);
				}

			}
			break;
		case (int)Physics_layers.floor_only_for_zombie:
			if (collision.gameObject.tag == "ice_crystal") {
				Transform crystal_trans = collision.transform.parent;
				if (IceCrystal.last_crystal != crystal_trans) {
					KillIceCrystal (DamageType.Melee, null);
					IceCrystal.last_crystal = crystal_trans;
				}
			}
			break;
		}

		CheckCollision (collision);
	}

	/// <summary>
	/// Lets a partly airborne car smash what it lands on. Barrels, wood boxes and metal boxes break
	/// only when the contact is under the car's middle, below 0.3 up and within 0.8 of center along
	/// z; big barrels always break.
	/// </summary>
	void CheckCollision(Collision collision){
		if (is_started && !is_destroyed_wheels && !(wheels [0].floorcontact && wheels [2].floorcontact)) {
			switch (collision.gameObject.tag) {
			case "barrel":
				if (collision.contacts.Length > 0) {
					Vector3 coll_dir = mytrans.InverseTransformPoint (collision.contacts [0].point);
					if (coll_dir.y < 0.3f && coll_dir.z < 0.8f && coll_dir.z > -0.8f) {
						KillBarrel (DamageType.DynamicObject, collision.gameObject, collision.transform);
					}
				}
				break;
			case "barrel_big":
				KillBarrel (DamageType.DynamicObject, collision.gameObject, collision.transform);
				CarDamage (10);
				break;
			case "wood_box":
				if (collision.contacts.Length > 0) {
					Vector3 coll_dir = mytrans.InverseTransformPoint (collision.contacts [0].point);
					if (coll_dir.y < 0.3f && coll_dir.z < 0.8f && coll_dir.z > -0.8f) {
						Transform tr = collision.transform;
						Instantiate (Main.I.wood_box_smoke, tr.position, Quaternion.Euler (270, 0, 0));
						Destroy (collision.gameObject);
					}
				}
				break;
			case "metal_box":
				if (collision.contacts.Length > 0) {
					Vector3 coll_dir = mytrans.InverseTransformPoint (collision.contacts [0].point);
					if (coll_dir.y < 0.3f && coll_dir.z < 0.8f && coll_dir.z > -0.8f) {
						Destroy (collision.gameObject);
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Kills a zombie, or chips a shot tank that has health left. It pays a bonus by type, and for
	/// melee kills adds damage, impulse, splatter, stunt and combo bonuses. It then shows blood,
	/// spawns parts and destroys the zombie. Points and kill count stop after game over.
	/// </summary>
	public void KillZombie (DamageType damage_type, GameObject obj)
	{
		if (obj != null) {
			ZombiePartsAccessor zpa = obj.GetComponent<ZombiePartsAccessor> ();
			if (zpa != null && zpa.zombie != null) {

				ZombieType temp_type = zpa.zombie.type;

				if (damage_type == DamageType.Fire && temp_type == ZombieType.tank && zpa.zombie.health > 1) {
					ShowBlood (true, damage_type, zpa.zombie.ztr.position + zpa.blood_delta_pos);
					zpa.barrel_fire.SetActive (true);
					zpa.zombie.health--;
					return;
				}

				float _speed = CurrentSpeed;
				int result_cost = 0;
				int damage = 0;
				// Base pay in units of 5: crawl and walk 5, run and barrel carrier 10, fat 15,
				// tank 25.
				switch (temp_type) {
				case ZombieType.crawl:
					result_cost += cost_zombie_bonus;
					damage = 3;
					break;
				case ZombieType.walk:
					result_cost += cost_zombie_bonus;
					damage = 5;
					break;
				case ZombieType.run:
					result_cost += cost_zombie_bonus * 2;
					damage = 10;
					break;
				case ZombieType.with_barrel:
					result_cost += cost_zombie_bonus * 2;
					damage = 5;
					break;
				case ZombieType.fat:
					result_cost += cost_zombie_bonus * 3;
					damage = 15;
					break;
					case ZombieType.tank:
						result_cost += cost_zombie_bonus * 5;
						break;
				}

				switch (damage_type) {
				case DamageType.Fire:
					switch (temp_type) {
					case ZombieType.with_barrel:
						if (zpa.zombie.barrel_trans != null) {
							ShowExplosion (ObjectPullType.Expl_Fast_Small, zpa.zombie.barrel_trans.position, Quaternion.Euler (0, -50, 0));
							SoundScript.PlaySound (SoundScript.Explosion);
						}
						break;
						case ZombieType.tank:
						zpa.zombie.ZombieTankDeath ();
						break;
					}
					break;
				case DamageType.Melee:

					if(!is_show_results_window){
						SoundScript.PlayZombieRandom ();
					}

					if (blood_particle != null) {
						blood_particle.Play ();
					}

					if (temp_type == ZombieType.tank) {
						zpa.zombie.ZombieTankDeath ();
					} else {
						CarDamage (damage);

						// Below 90% of max speed the hit slows the car. With armor, only zombies
						// marked always_impulse do so, at full force.
						if (_speed < max_speed * 0.9f) {
							float force = zpa.zombie.impulse;

							if (zpa.zombie.always_impulse || !is_armor) {
								Impulse (force, !zpa.zombie.always_impulse ? force / 2 : force);
							}
						}

						if (_speed > splatter_bonus_speed && Time.time > splatter_bonus_last_time) {
							result_cost += cost_zombie_bonus;
							SoundScript.PlayVoice (SoundScript.SplatterBonusVoice);
							splatter_bonus_last_time = Time.time + 8;
							ShowHint (Translate.I.DoTranslate ("SPLATTER_BONUS"), HintType.standart, false, true);
							if ((int)Main.GraphicsQuality > 0) {
								ShowHint ("", HintType.blood, false);
							}
						}

						RaycastHit hit;
						if (!is_destroyed_wheels && !wheels [0].floorcontact && !wheels [2].floorcontact
						    && Physics.Raycast (mytrans.position, -Vector3.up, out hit, 5f, 1 << (int)Physics_layers.floor)) {
							// A kill more than stuntman_distanse above the floor is a stunt, and
							// stunts within 0.5 seconds chain. The third in a chain pays 15.
							if (hit.distance > stuntman_distanse - (temp_type == ZombieType.crawl ? 0.1f : 0f)) {
								if (Time.time - stuntman_last_time < 0.5f) {
									stuntman_count++;
									ShowHint (Translate.I.DoTranslate ("EXTRA_STYLE_BONUS") + " (x" + stuntman_count + ")", HintType.standart, true);
								} else {
									stuntman_count = 1;
									ShowHint (Translate.I.DoTranslate ("EXTRA_STYLE_BONUS"), HintType.standart, false);
								}
								result_cost += cost_zombie_bonus * stuntman_count;
								stuntman_last_time = Time.time;
							}
						}

						result_cost += ZombieCombo ();
					}
                        

					break;
				case DamageType.DynamicObject:
					result_cost += ZombieCombo ();
					result_cost += cost_zombie_bonus;
					if (Time.time > extra_style_last_time && SoundScript.PlayVoice (SoundScript.ExtraStyleVoice)) {
						extra_style_last_time = Time.time + 18;
					}
					ShowHint (Translate.I.DoTranslate ("EXTRA_STYLE_BONUS_2"), HintType.standart, false);
					if (!is_finished) {
						SoundScript.PlaySound (SoundScript.ZombieBloodSfx);
					}
					break;
				}

				if (!is_gameover) {
					zombies_kill++;
					AddCoins (result_cost, false);
				}

				ShowBlood (temp_type != ZombieType.tank, damage_type, zpa.zombie.ztr.position + zpa.blood_delta_pos);


				// Parts fly toward the camera for shots at speed over 25 with the front wheel
				// grounded, and for every tank.
				bool is_explosion_to_camera = false;
				if (damage_type == DamageType.Fire && _speed > 25 && !is_destroyed_wheels && wheels[0].floorcontact) {
					is_explosion_to_camera = true;
				}else if (temp_type == ZombieType.tank) {
					is_explosion_to_camera = true;
				}
				SpawnZombieParts (zpa, is_explosion_to_camera);

				if (zpa.root_obj) {
					Destroy (zpa.root_obj);
				} else {
					Destroy (obj);
				}
			} else {
				Main.DebugLogError ("Ошибка с зомби. Нужен accessor и accessor.zombie!");
			}
		}
	}

	/// <summary>
	/// Counts kills inside a one-second window opened by the first kill, so that kill makes the
	/// combo 1. A kill after the window pays (combo / 2) times 5, resets the combo to 0 and does
	/// not count itself: a combo of 5 pays 10.
	/// </summary>
	int ZombieCombo(){
		int result_points = 0;
		if (zombie_combo == 0) {
			zombie_kill_last_time = Time.time + 1;
		}
		if (zombie_kill_last_time > Time.time) {
			zombie_combo++;
		} else {
			if (zombie_combo != 0) {
				result_points = (zombie_combo / 2) * cost_zombie_bonus;
			}
			zombie_combo = 0;
		}

		bool is_combo_need_destroy = (zombie_combo == 2) ? true : false;
		if(zombie_combo >= 2){
			// The combo hint restarts at 2 and updates in place after that. The great-combo voice
			// plays at most once every 25 seconds.
			ShowHint (Translate.I.DoTranslate ("COMBO") + " (x" + zombie_combo + ")", HintType.combo, true, is_combo_need_destroy);
		}

		if(zombie_combo == 5){
			if (Time.time > super_combo_last_time && SoundScript.PlayVoice (SoundScript.ComboVoice)) {
				super_combo_last_time = Time.time + 25;
			}

			ShowHint (Translate.I.DoTranslate ("GREAT_COMBO"), HintType.big_top, false);
		}

		return result_points;
	}

	/// <summary>
	/// Plays an object's break effect as its DynamicAccessor describes. It shows an explosion,
	/// detaches and turns the debris root unless the rotation is identity, blows its rigidbodies
	/// apart with 10000 to 15000 times the accessor's force, and may destroy parts or the object.
	/// Objects without an accessor just get a small explosion.
	/// </summary>
	void ActivateSelfEffect(GameObject obj, Vector3 pos, Quaternion rot){
		DynamicAccessor da = obj.GetComponent<DynamicAccessor>();
		if (da != null) {
			if (da.obj_type != ObjectPullType.None) {
				ShowExplosion (da.obj_type, pos + da.obj_type_delta_pos, rot);
			}

			if (da.trans != null) {
				da.trans.parent = null;
				if (rot != Quaternion.identity) {
					da.trans.rotation = rot;
				}
			}

			if (da.obj != null) {
				da.obj.SetActive (true);
			}

			foreach (Rigidbody rig in da.rigs) {
				if (rig) {
					rig.AddExplosionForce (Random.Range (10000f * da.force, 15000f * da.force), pos, 100);
					if (da.destroy_additional_obj == null) {
						rig.transform.parent = null;
					}
				}
			}

			if (da.destroy_additional_obj != null) {
				Destroy(da.destroy_additional_obj);
			}

			if (da.is_destroy_self) {
				Destroy (obj);
			}
		} else {
			ShowExplosion (ObjectPullType.Expl_Fast_Small, pos, Quaternion.Euler (0, -50, 0));
		}
	}

	/// <summary>
	/// Destroys or damages a barrel by damage type. Shots always blow it up, though a corpse barrel
	/// keeps its object and only loses its collider. Rammed throw barrels always explode; other
	/// rammed barrels slow and damage the car, and break only with armor above 35 or, for big ones,
	/// above 10. Other damage explodes it, big ones 0.7 further along.
	/// </summary>
	public void KillBarrel(DamageType damage_type, GameObject obj, Transform tr) {
		Vector3 pos = tr.position;

		bool is_corpses = (obj.tag == "barrel_with_corpses");

		if (is_corpses) {
			ZombieParts zp = obj.GetComponent<ZombieParts> ();
			if (zp) {
				zp.isTimerDestroy = true;
			}
		}

		switch (damage_type) {
		case DamageType.Fire:
			ActivateSelfEffect(obj, pos, Quaternion.Euler (0, -50, 0));
			SoundScript.PlaySound (SoundScript.Explosion);
			VibroExplosion ();
			if (!is_corpses) {
				Destroy (obj);
			} else {
				obj.GetComponent<Collider> ().enabled = false;
			}
			break;
		case DamageType.Melee:
			if (obj.tag == "barrel_throw") {
				ActivateSelfEffect(obj, pos, Quaternion.Euler (0, 100, 0));
				SoundScript.PlaySound (SoundScript.Explosion);
				StartCoroutine ("CameraShake");
				VibroExplosion ();
				Destroy (obj);
				Impulse(0.5f, 0.3f);
				CarDamage (10);
			} else {
				if (obj.tag != "barrel_big") {
					Impulse (0.5f, 0.3f);
				} else {
					Impulse (0.7f, 0.45f);
				}
				if (!is_corpses) {
					CarDamage (10);
				}
				if ((is_armor && CurrentSpeed > 35) || (obj.tag == "barrel_big" && CurrentSpeed > 10)) {
					if (is_corpses) {
						CarDamage (10);
					}
					ActivateSelfEffect(obj, pos, Quaternion.Euler (0, 100, 0));
					SoundScript.PlaySound (SoundScript.Explosion);
					StartCoroutine ("CameraShake");
					VibroExplosion ();
					Destroy (obj);
				}
			}
			break;
		default:
			if (obj.tag == "barrel_big") {
				VibroExplosion ();
				pos += tr.forward * 0.7f;
			}
			ShowExplosion (ObjectPullType.Expl_Fast_Small, pos, Quaternion.Euler(0, -50, 0));
			SoundScript.PlaySound (SoundScript.Explosion);
			Destroy(obj);
			break;
		}
	}

	/// <summary>
	/// Ramming a box damages and slows the car; it breaks only with armor above 35 or when the
	/// tracked wheels are both in the air.
	/// </summary>
	public void KillWoodenBox(GameObject obj, Transform tr) {
		CarDamage(5);
		Impulse (0.3f, 0.1f);
		SoundScript.PlaySound (SoundScript.WoodBox);

		bool is_not_two_wheels_on_floor = !is_destroyed_wheels && !wheels [0].floorcontact && !wheels [2].floorcontact;

		if ((is_armor && CurrentSpeed > 35) || is_not_two_wheels_on_floor) {
			ActivateSelfEffect(obj, tr.position, Quaternion.Euler (0, 90, 0));
			Destroy (obj);
		}
	}

	void KillWoodenBarrier(GameObject obj) {
		SoundScript.PlaySound (SoundScript.WoodBox);
		ActivateSelfEffect(obj, Vector3.zero, Quaternion.Euler (0, 90, 0));
	}

	/// <summary>
	/// A bomb always explodes. When destroy_player is set it wrecks the car, allowing a revive only
	/// if its accessor says so.
	/// </summary>
	void KillBomb(GameObject obj, Vector3 pos, bool destroy_player){
		ActivateSelfEffect(obj, pos, Quaternion.Euler (0, 100, 0));
		SoundScript.PlaySound (SoundScript.Explosion);
		bool is_can_revive = false;
		DynamicAccessor da = obj.GetComponent<DynamicAccessor> ();
		if (da != null && da.is_can_revive) {
			is_can_revive = true;
		}
		if (destroy_player) {
			DestroyWheels (is_can_revive);
		}
		Destroy (obj);
	}

	void SpawnBird(GameObject obj) {
		ActivateSelfEffect(obj, Vector3.zero, Quaternion.identity);
	}

	/// <summary>
	/// Each bird pays 50 and counts toward the birds task and achievement.
	/// </summary>
	void KillBird(GameObject obj) {
		birds_kill++;
		ActivateSelfEffect(obj, Vector3.zero, Quaternion.identity);
		SoundScript.PlaySound (SoundScript.Bird);
		AddCoins (cost_bird, false);
		SoundScript.PlayVoice (SoundScript.BirdVoice);
		ShowHint (Translate.I.DoTranslate ("FLYING_BONUS"), HintType.standart, false);
		Destroy (obj);
	}

	/// <summary>
	/// Ramming an ice crystal slows and damages the car. Only the fire weapon can destroy one with
	/// a shot.
	/// </summary>
	void KillIceCrystal(DamageType damage_type, GameObject obj){
		switch (damage_type) {
		case DamageType.Melee:
			SoundScript.PlaySound (SoundScript.IceCrystal);
			Impulse (0.7f, 0.7f);
			CarDamage (10);
			break;
		case DamageType.Fire:
			if (weapon_type == Weapon.Fire) {			
				IceCrystal ic = obj.GetComponent<IceCrystal> ();
				if (ic != null) {
					ic.enabled = true;
					ic.StartDestroy ();
				}
			}
			break;
		}
	}

	void KillSnowMan(DamageType damage_type, GameObject obj){
		SnowMan sm = obj.GetComponent<SnowMan> ();
		switch (damage_type) {
		case DamageType.Melee:
			SoundScript.PlaySound (SoundScript.SnowMan);
			Impulse (0.5f, 0.5f);
			CarDamage (5);
			if (sm != null && sm.smoke != null) {
				sm.smoke.SetActive (true);
			}
			break;
		case DamageType.Fire:
			if (weapon_type == Weapon.Fire) {
				if (sm != null) {
					sm.enabled = true;
				}
			}
			break;
		}
	}

	/// <summary>
	/// Above 30 the bus breaks apart. Either way car 1 is slowed by 0.3 and other cars by 0.8.
	/// </summary>
	void KillBus(GameObject obj){
		if (CurrentSpeed > 30) {
			ActivateSelfEffect (obj, Vector3.zero, Quaternion.identity);
			SoundScript.PlaySound (SoundScript.Explosion);
			VibroExplosion ();
		}

		if (Main.current_car_id == 1) {
			Impulse (0.3f, 0.3f);
		} else {
			Impulse (0.8f, 0.8f);
		}
        CarDamage(15);
	}

	/// <summary>
	/// The barrel's collider is switched off first so it is hit once. Shots blow up the barrel and
	/// start the ramp animation; rams at 10 or more start it at half speed, and the barrel is
	/// handled as a melee KillBarrel.
	/// </summary>
	void KillTramplinBarrel(DamageType damage_type, GameObject obj, Transform tr)  {
		Vector3 pos = tr.position;
		obj.GetComponent<Collider> ().enabled = false;
		TramplinBarrel tb = obj.GetComponent<TramplinBarrel> ();
		if (tb != null && tb.barrel != null) {
			switch (damage_type) {
			case DamageType.Fire:
				tb.is_anim = true;
				ActivateSelfEffect(tb.barrel, pos, Quaternion.Euler (0, -50, 0));
				Destroy (tb.barrel);
				SoundScript.PlaySound (SoundScript.Explosion);
				VibroExplosion ();
				break;
			case DamageType.Melee:
				if(CurrentSpeed >= 10f){
					tb.anim_speed /= 2;
					tb.is_anim = true;
				}
				KillBarrel (damage_type, tb.barrel, tr);
				break;
			}
		}
	}

    /// <summary>
    /// Smashes a pumpkin for 25 points. The crush effect spawns in its place, and a TheBat on the
    /// pumpkin's grandparent is woken.
    /// </summary>
    void KillPumpkin(Transform tr){
		SoundScript.PlaySound (SoundScript.SnowMan);

		Transform main_pump = tr.parent;
		if (main_pump != null) {
			Transform bat_trans = tr.parent.parent;
			if (bat_trans != null) {
				TheBat tb = bat_trans.GetComponent<TheBat> ();
				if (tb != null) {
					tb.enabled = true;
				}
			}
		}

		GameObject crush_go = Instantiate (pumpkin_crush_instance, tr.position, tr.rotation);
		crush_go.SetActive (true);
		Destroy (tr.gameObject);
		pumpkins_kill++;

		AddCoins (25, false);
	}

	void KillBat(DamageType damage_type, GameObject obj, Transform tr){
		TheBat tb = obj.GetComponent<TheBat> ();
		if (tb != null) {
			tb.enabled = true;
		}
		ShowBlood(true, damage_type, tr.position + Vector3.up * 1 + Vector3.right * 0.5f);
	}

	/// <summary>
	/// Adds points unless the run is over. The label shows them only in modes where it is not
	/// showing distance or canisters.
	/// </summary>
	void AddCoins(int coins, bool is_cp){
		if (!is_gameover) {
			points += coins;
			if (Menu.I != null && !is_show_surv_distance && !is_transport_mode) {
				Menu.I.coins_label_gameplay.tm.text = points.ToString ();
				Menu.I.coins_label_gameplay.Anim ();
			}
		}
	}

	/// <summary>
	/// Sets up colliders, doors and canisters for transport mode, or removes the transport ones. It
	/// only runs for car 2 or a car with transport colliders.
	/// </summary>
	void InitTransportMode(){
		if (Main.current_car_id != 2 && colliders_transport.Length <= 0) {
			return;
		}
        
		if (slogger_door_open != null) {
			slogger_door_open.SetActive (!is_transport_mode);
		}
		if (slogger_door_close != null) {
			slogger_door_close.SetActive (is_transport_mode);
		}

		foreach (GameObject go in colliders_normal) {
			if (go != null) {
				if (is_transport_mode) {
					Destroy (go);	
				} else {
					go.SetActive (true);
				}
			}
		}
		foreach (GameObject go in colliders_transport) {
			if (go != null) {
				if (!is_transport_mode) {
					Destroy (go);	
				} else {
					if (Menu.is_garage && go.name == "collider_transport_2") {
						Vector3 pos = go.transform.localPosition;
						pos.y = -0.45f;
						go.transform.localPosition = pos;
					}
					go.SetActive (true);
				}
			}
		}

		foreach (Transform tr in fuel_canisters) {
			if (tr != null) {
				if (!is_transport_mode) {
					Destroy (tr.gameObject);	
				} else {
					tr.gameObject.SetActive (true);
					// In races, canisters leave the car's hierarchy, so they no longer move with
					// its transform and can be lost along the way.
					if (!Menu.is_garage) {
						tr.SetParent (null);
					}
				}
			}
		}
	}

	/// <summary>
	/// Counts canisters within 1.8 units of the car's origin every frame, so a canister that falls
	/// away lowers the count and one that comes back raises it.
	/// </summary>
	void CheckFuelCanisters(){
		if (is_transport_mode && !is_gameover) {
			int temp_count = 0;
			foreach (Transform tr in fuel_canisters) {
				if (tr != null) {
					if ((mytrans.position - tr.position).magnitude < 1.8f) {
						temp_count++;
					}
				}
			}
			fuel_canister_count = temp_count;
		}
	}

	/// <summary>
	/// Destroys all canisters, as when the car is wrecked on a transport level.
	/// </summary>
	public void DestroyFuelCanisters(){
		foreach (Transform tr in fuel_canisters) {
			if (tr != null) {
				Destroy (tr.gameObject);	
			}
		}
	}
	#endregion
}
