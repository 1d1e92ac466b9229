using System.Linq;
using JsonFx.Json;
using UnityEngine;
using Xunit;

// Job 12: the random level and the survival run, raced from the map. The random level's EndlessLevel builds
// the road from parts: after a part with a hole (is_yama, laid on city and forest roads) a gap by the car's
// difficulty (a hole of razloms_yama[difficulty] or a bomb road showing that difficulty's bombs), zombies on the
// ground, the finish after the last part; its picks are saved as a JSON path with the level, and a restart builds
// the same road from that path. The survival run (endless mode) keeps adding parts ahead of the car with a
// checkpoint every spawn_checkpoint parts.
public class EndlessTests : System.IDisposable
{
	public void Dispose()
	{
		MenuContent.Fresh();
	}

	static string[] Road()
	{
		return Object.FindObjectsOfType<RoadManager>()[0].road_parts.Skip(1).Select(t => t.name).ToArray();
	}

	// The copies made of a prefab, those on the road parts the level has switched off included.
	static GameObject[] Clones(string name)
	{
		RoadManager manager = Object.FindObjectsOfType<RoadManager>()[0];
		return Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)
			.Concat(manager.road_parts.Where(t => t != null))
			.SelectMany(t => t.GetComponentsInChildren<Transform>(true)).Distinct()
			.Where(t => t.name == name + "(Clone)").Select(t => t.gameObject).ToArray();
	}

	static readonly int random_level = System.Array.IndexOf(Scenes.level_scenes, "random");

	// The level's road starts a race, then the car is put just before the trigger named (the physics' part: the
	// road between holds holes, bombs and obstacles to jump) and drives through it.
	static void DriveThrough(Transform trigger)
	{
		Scenes.Drive(30);
		Vector3 position = CarController.I.mytrans.position;
		CarController.I.mytrans.position = new Vector3(position.x, position.y, trigger.position.z - 10);
		Scenes.Drive(60);
	}

	[Fact]
	public void RandomLevelIsBuiltFromPartsAndRebuiltFromItsSavedPathOnRestart()
	{
		RazlomDifficulty difficulty = RazlomDifficulty.big;
		// Today's random level is a city road of 20 parts; the car it picks has the difficulty.
		RaceTests.ToRace(random_level, () =>
		{
			Main.SET_NormalPlayersPrefsString("l9_respawn_time", System.DateTime.Now.ToString());
			Main.SET_SecurePlayersPrefs("l9_setting", (int)LvlSetting.LVL_CITY);
			System.Array.ForEach(Main.I.cars, car => { car.random_razlom_difficulty = difficulty; car.random_lvl_max_parts = 20; });
		});
		Level level = Main.current_level;

		string[] road = Road();
		Assert.Equal(20, road.Length);
		Assert.All(road, name => Assert.Matches(@"^\d+_(part_\d|special_part)\(Clone\)$", name));
		Assert.Single(Clones("finish_line"));
		Assert.True(EndlessLevel.count_all_zombies > 0);

		// Every hole part but the last (the finish follows it) is followed by a gap of the car's difficulty, or by a bus.
		int holes = road.Take(18).Count(name => name.Contains("part_2"));
		Assert.True(holes > 0);
		GameObject[] bomb_roads = Clones("bomb_road");
		Assert.Equal(holes, Clones("hole_" + difficulty).Length + Clones("bus").Length + bomb_roads.Length);
		Assert.Empty(Clones("hole_normal"));
		Assert.All(bomb_roads, b => Assert.True(b.GetComponent<RazlomRoadBombs>().gos[(int)difficulty].activeSelf));

		// The path: [parts, boss flag (level 3 holds points), picks...] as JSON with the level.
		int[] path = JsonReader.Deserialize<int[]>(level.GetRandomLevelPath());
		Assert.Equal(20, path[0]);
		Assert.Equal(1, path[1]);

		// Restarted from the pause: the same road from the saved path, the path unchanged.
		int zombies = EndlessLevel.count_all_zombies;
		MenuContent.Tap("butt_pause");
		MenuContent.Tap("restart_without_fuel");
		Engine.Run(60);
		Assert.Equal(road, Road());
		Assert.Equal(zombies, EndlessLevel.count_all_zombies);
		Assert.Equal(path, JsonReader.Deserialize<int[]>(level.GetRandomLevelPath()));
	}

	[Fact]
	public void RandomRaceIsDrivenToItsFinish()
	{
		// Won levels 0 and 1 only: today's road is a desert one (no hole part) of three parts, with no boss (level 3
		// holds no points); the checkpoint on each part keeps the tank going to the finish.
		RaceTests.ToRace(random_level, () => Enumerable.Range(2, 7).ToList().ForEach(id => Main.SET_SecurePlayersPrefs("l" + id, 0)));
		Scenes.Drive(1230);
		Assert.True(CarController.is_finished);
		Engine.Run(400);
		Assert.Same(Menu.I.w_complete, WindowGUI.current);
		// A random race won counts for its achievement.
		Assert.Equal(1, Achievement.GetCount((int)AchivType.RANDOM_RACES));
	}

	[Fact]
	public void SurvivalRunLaysPartsAndCheckpointsAheadOfTheCarThatPassesThem()
	{
		RaceTests.ToRace(System.Array.IndexOf(Scenes.level_scenes, "_survive"));
		EndlessLevel level = Object.FindObjectsOfType<EndlessLevel>()[0];
		// The car passed the start of the first part at once: max_parts and three parts are laid, with a
		// checkpoint in every second gap and never a finish.
		Assert.Equal(23, level.current_parts);
		GameObject[] checkpoints = Clones("checkpoint_endless").OrderBy(c => c.transform.position.z).ToArray();
		Assert.Equal(11, checkpoints.Length);
		Assert.Empty(Clones("finish_line"));
		Assert.True(EndlessLevel.count_all_zombies > 0);

		// The car drives through the first checkpoint: its lamp lights and the hint tells of it.
		DriveThrough(checkpoints[0].transform);
		Assert.True(checkpoints[0].GetComponent<Checkpoint>().lamp.activeSelf);
		Assert.Equal(Translate.I.DoTranslate("CHECKPOINT").ToUpper(), Menu.I.hints_instance[(int)HintType.big_top].tm.text);

		// Each time the car passes the start of the newest part, three more are laid ahead of it.
		CarController.I.mytrans.position = new Vector3(0, 0, level.current_part.transform.position.z + 10);
		Engine.Frame();
		Assert.Equal(26, level.current_parts);
		Assert.True(level.current_part.transform.position.z > CarController.I.mytrans.position.z);
	}
}
