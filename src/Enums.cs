// The project's own enums that the scripts use; values are fixed where the code fixes them (casts from
// ints, array indices, saved keys, ids), otherwise they keep the order the callers use them in.

/// <summary>
/// The store or site the build is made for (BridgePHP.sn).
/// </summary>
public enum SN_PLATFORM
{
	GOOGLE_PLAY,
	APP_STORE,
	AMAZON,
	WINDOWS,
	TIZEN,
	IFREE,
	PREMIUM,
	PREMIUM_NO_WWW,
	UNDERGROUND,
	WEBGL_KONG,
	WEBGL_PORTALS,
	WEBGL_VK,
	PC_INTEL,
	PC_GAMETOP,
	PC_STEAM,
	RENBEMEX
}

/// <summary>
/// Graphics level; saved under "GFX" as its number and read back with a cast (Menu.Lifecycle.cs), and the
/// settings step through it with ++.
/// </summary>
public enum GFX
{
	LOW = 0,
	HIGH = 1,
	ULTRA = 2
}

/// <summary>
/// Named levels compared with Main.GraphicsQuality (WindowGUI.cs); medium is the middle GFX level.
/// </summary>
public static class GraphicsQuality
{
	public const GFX medium = GFX.HIGH;
}

/// <summary>
/// Scenery of a level. The names are also translation keys; the value indexes the endless level's
/// setting parts.
/// </summary>
public enum LvlSetting
{
	LVL_DESERT,
	LVL_CITY,
	LVL_FOREST,
	LVL_WINTER
}

public enum RazlomDifficulty
{
	easy,
	normal,
	big
}

/// <summary>
/// A level's task; the value is part of the saved key ("l" + level + "t" + value) and indexes
/// Menu.map_tasks_textures.
/// </summary>
public enum TaskType
{
	ZombiesKill,
	Flips,
	BirdsKill,
	PumpkinsKill,
	FuelCanister
}

/// <summary>
/// Achievement id; the value is part of the saved keys ("a" + id, "a" + id + "c"). CarController
/// saves counters under 1 (zombies), 2 (flips), 3 (birds), 7 (ghost wins), 10 (crashes) and 13
/// (random races).
/// </summary>
public enum AchivType
{
	FIRST_LVL = 0,
	ZOMBIES_KILL = 1,
	FLIPS = 2,
	BIRDS_KILL = 3,
	ANY_LVL_3_STARS = 4,
	ALL_LVLS = 5,
	ALL_STARS = 6,
	WIN_GHOST = 7,
	GRAND_TOTAL_POINTS = 8,
	UPGRADE_ALL_CARS = 9,
	CRASH_CAR = 10,
	DECAL_TUNING = 11,
	SURVIVE_DISTANCE = 12,
	RANDOM_RACES = 13
}

/// <summary>
/// Kind of on-screen hint; the value indexes Menu.hints_instance.
/// </summary>
public enum HintType
{
	none,
	standart,
	big,
	big_top,
	blood,
	combo,
	damage
}

/// <summary>
/// Help page; the value indexes Menu.help_items and is the page Menu.ShowHelp shows (1 fire,
/// 2 nitro, 3 tilt, 4 fuel). Page 0 is the accelerate page, which the code never names.
/// </summary>
public enum HelpPage
{
	fire = 1,
	nitro,
	tilt,
	fuel,
	tramplin,
	zombie_boss,
	plasma_crystal
}

public enum DamageType
{
	Fire,
	Melee,
	DynamicObject
}

/// <summary>
/// Pooled explosion effect; None (the default) means no effect.
/// </summary>
public enum ObjectPullType
{
	None,
	Expl_Fast_Small,
	Expl_Fast_Big,
	Expl_Plus_Small,
	Expl_Plus_Big
}

public enum ZombieType
{
	crawl,
	walk,
	run,
	with_barrel,
	fat,
	tank
}

public enum ZombieTypeParts
{
	zombie_crawl_parts,
	zombie_run_parts,
	zombie_tank_parts
}

/// <summary>
/// Physics layer numbers. The car's meshes on layer 10 keep their look when the car is wrecked
/// (CarController.DestroyWheels), as its wheels do, so the wheel layer is 10.
/// </summary>
public enum Physics_layers
{
	wheel = 10,
	floor = 11,
	floor_only_for_zombie = 12
}

public enum JWheelType
{
	Front,
	Back,
	Middle
}

public enum Weapon
{
	Gun,
	Fire,
	Electro
}

public enum FlipType
{
	None = 0,
	Front,
	Back
}

/// <summary>
/// Kind of moving background part; the value indexes MoveBackground.count_parts (4 entries).
/// </summary>
public enum MoveType
{
	skybox,
	mountain,
	horizont
}

public enum ViewCamera
{
	forward,
	back,
	wheels,
	doors
}

/// <summary>
/// Car by id (Main.I.cars index); Menu casts Main.current_car_id to it.
/// </summary>
public enum CarName
{
	Veteran = 0,
	Peacemaker = 1,
	Slogger = 2,
	Snowstorm = 3,
	Speedy = 4,
	Electric = 5,
	Butcher = 6
}

public enum ShareType
{
	to_device_devaice,
	to_disk,
	to_facebook,
	to_twitter,
	to_vk
}

public enum LevelStatus
{
	Start,
	Complete,
	Fail
}

public enum Fade
{
	In,
	Out
}

public enum SlideWindow
{
	Show,
	Hide
}

public enum EquipmentType
{
	Iphone
}

/// <summary>
/// Kind of replay; only the type is used.
/// </summary>
public enum ReplayType
{
}

/// <summary>
/// Kind of server request (BridgeError, UserQuery); only the type is used.
/// </summary>
public enum WWW_MODE
{
}

/// <summary>
/// Tab of the rating window, used by number only (0..4); the value indexes the first dimension of
/// RatingController.rating.
/// </summary>
public enum RatingTab
{
}

/// <summary>
/// Segment of the rating window: the whole world or the player's country.
/// </summary>
public enum RatingSegment
{
	world = 0,
	local = 1
}
