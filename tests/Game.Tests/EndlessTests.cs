using System.Linq;
using JsonFx.Json;
using UnityEngine;
using Xunit;

// Job 12: the random level. Its scene's EndlessLevel builds the road from parts: after a part with a hole
// (is_yama) a gap by the car's difficulty (a hole of razloms_yama[difficulty] or a bomb road showing that
// difficulty's bombs), zombies on the ground, the finish after the last part; its picks are saved as a JSON
// path with the level, and a second start builds the same road from that path. In endless mode it keeps
// adding parts ahead of the car with a checkpoint every spawn_checkpoint parts.
public class EndlessTests
{
	const int random_level_id = 9;

	static GameObject Part(string name)
	{
		GameObject go = new GameObject(name);
		go.layer = 15;
		go.AddComponent<MeshRenderer>();
		BoxCollider ground = go.AddComponent<BoxCollider>();
		ground.center = new Vector3(0, -0.5f, 70);
		ground.size = new Vector3(4, 1, 140);
		return go;
	}

	static GameObject Prefab(string name, bool renderer = false)
	{
		return Engine.Prefab(() =>
		{
			GameObject go = new GameObject(name);
			if (renderer)
				go.AddComponent<MeshRenderer>();
			return go;
		});
	}

	// The level scene: the first road part, the parts to pick from (part 1 has a hole after it), the gaps,
	// obstacles, zombies, the checkpoint and the finish.
	static void EndlessScene(bool endless)
	{
		Scenes.Add<RoadManager>(new GameObject("_RoadManager"));
		GameObject go = new GameObject("EndlessLevel");
		EndlessLevel level = go.AddComponent<EndlessLevel>();
		level.is_endless = endless;
		level.spawn_checkpoint = 2;
		level.current_part = Part("start_part");
		level.parts = new EndlessLevel.Parts[3];
		for (int i = 0; i < level.parts.Length; i++)
		{
			int n = i;
			level.parts[i] = new EndlessLevel.Parts { go = Engine.Prefab(() => Part("part_" + n)), is_yama = i == 1 };
		}
		level.additional_parts = new[] { new EndlessLevel.Parts { go = Engine.Prefab(() => Part("special_part")) } };
		level.razlom = new GameObject("razlom");
		level.razloms_yama = new[] { "easy", "normal", "big" }.Select(d => new EndlessLevel.Razlom { prefab = Prefab("hole_" + d), length = 20 }).ToArray();
		level.razlom_bombs = new EndlessLevel.Razlom
		{
			length = 30,
			prefab = Engine.Prefab(() =>
			{
				GameObject bombs = new GameObject("bomb_road");
				bombs.AddComponent<MeshRenderer>();
				bombs.AddComponent<RazlomRoadBombs>().gos = Scenes.Blanks(bombs, "bombs", 3);
				return bombs;
			}),
		};
		level.zombies = Enumerable.Range(0, 6).Select(i => Prefab("zombie_" + i)).ToArray();
		level.zombie_boss = Prefab("zombie_boss");
		level.sign_zombie_boss = Prefab("sign_zombie_boss");
		level.zombie_run = Prefab("zombie_run");
		level.barrels_boxes = Enumerable.Range(0, 3).Select(i => new EndlessLevel.Obstacles { go = Prefab("barrel_" + i) }).ToArray();
		level.bus = new EndlessLevel.Obstacles { go = Prefab("bus") };
		level.checkpoint = Engine.Prefab(() =>
		{
			GameObject sign = new GameObject("checkpoint_endless");
			sign.tag = "checkpoint_endless";
			sign.AddComponent<BoxCollider>().isTrigger = true;
			Checkpoint checkpoint = sign.AddComponent<Checkpoint>();
			checkpoint.lamp = Scenes.Blanks(sign, "lamp", 1)[0];
			checkpoint.lamp.SetActive(false);
			return sign;
		});
		level.finish_go = Prefab("finish");
		level.lvl_settings_parts = new[] { "desert", "city", "forest", "winter" }.Select(setting => new EndlessLevel.LvlSettingParts
		{
			sky = new GameObject("sky_" + setting),
			bg_near = new GameObject("bg_near_" + setting),
			bg_far = new GameObject("bg_far_" + setting),
			road_material = new Material(Shader.Find("Standard")) { name = "road_" + setting },
		}).ToArray();
		Engine.FillReferences(level);
	}

	static Level Boot(RazlomDifficulty difficulty)
	{
		Level random = null;
		MenuContent.Boot(menu =>
		{
			Engine.AddScene("random", () => EndlessScene(false));
			Engine.AddScene("endless", () => EndlessScene(true));
			GameObject go = new GameObject("lvl_random");
			go.transform.SetParent(menu.w_map.transform);
			random = go.AddComponent<Level>();
			random.id = random_level_id;
			random.is_random_lvl = true;
			random.scene_id = "random";
			Engine.FillReferences(random);
			menu.levels = menu.levels.Append(random).ToArray();
			// Past the first level, so the race keeps the random level's car (1).
			menu.levels[0].SetPoints(100);
		});
		Main.current_level = random;
		Main.current_car_id = 1;
		Main.I.cars[1].random_lvl_max_parts = 20;
		Main.I.cars[1].random_razlom_difficulty = difficulty;
		return random;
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

	[Theory]
	[InlineData(RazlomDifficulty.easy)]
	[InlineData(RazlomDifficulty.big)]
	public void RandomLevelIsBuiltFromPartsAndRebuiltFromItsSavedPath(RazlomDifficulty difficulty)
	{
		Level level = Boot(difficulty);
		Engine.LoadNow(level.scene_id);
		Engine.Frame();

		string[] road = Road();
		Assert.Equal(20, road.Length);
		Assert.All(road, name => Assert.Matches(@"^\d+_(part_\d|special_part)\(Clone\)$", name));
		Assert.Single(Clones("finish"));
		Assert.True(EndlessLevel.count_all_zombies > 0);

		// Every hole part but the last (the finish follows it) is followed by a gap of the car's difficulty, or by a bus.
		int holes = road.Take(18).Count(name => name.Contains("part_1"));
		Assert.True(holes > 0);
		GameObject[] bomb_roads = Clones("bomb_road");
		Assert.Equal(holes, Clones("hole_" + difficulty).Length + Clones("bus").Length + bomb_roads.Length);
		Assert.Empty(Clones("hole_normal"));
		Assert.All(bomb_roads, b => Assert.True(b.GetComponent<RazlomRoadBombs>().gos[(int)difficulty].activeSelf));

		// The path: [parts, boss flag, picks...] as JSON with the level.
		int[] path = JsonReader.Deserialize<int[]>(level.GetRandomLevelPath());
		Assert.Equal(20, path[0]);
		Assert.Equal(0, path[1]);

		// Played again: the same road from the saved path, the path unchanged.
		int zombies = EndlessLevel.count_all_zombies;
		Engine.LoadNow(level.scene_id);
		Engine.Frame();
		Assert.Equal(road, Road());
		Assert.Equal(zombies, EndlessLevel.count_all_zombies);
		Assert.Equal(path, JsonReader.Deserialize<int[]>(level.GetRandomLevelPath()));
	}

	[Fact]
	public void EndlessModeAddsPartsAndCheckpointsAheadOfTheCar()
	{
		Boot(RazlomDifficulty.normal);
		Engine.LoadNow("endless");
		Engine.Frame();
		EndlessLevel level = Object.FindObjectsOfType<EndlessLevel>()[0];
		Assert.NotNull(CarController.I);

		// Each time the car passes the start of the newest part, three more parts are laid ahead of it (the
		// first time up to max_parts and three),
		// with a checkpoint in every second gap and never a finish.
		for (int round = 1; round <= 3; round++)
		{
			CarController.I.mytrans.position = new Vector3(0, 0, level.current_part.transform.position.z + 10);
			Engine.Frame();
			Assert.Equal(20 + 3 * round, level.current_parts);
			Assert.True(level.current_part.transform.position.z > CarController.I.mytrans.position.z);
		}
		GameObject[] checkpoints = Clones("checkpoint_endless");
		Assert.Equal((level.current_parts - 1) / 2, checkpoints.Length);
		Assert.Empty(Clones("finish"));
		Assert.True(EndlessLevel.count_all_zombies > 0);

		// The car drives through a checkpoint (the physics' trigger message): the car takes it, its lamp lights.
		Assert.False(checkpoints[0].GetComponent<Checkpoint>().lamp.activeSelf);
		CarController.I.SendMessage("OnTriggerEnter", checkpoints[0].GetComponent<Collider>());
		Assert.True(checkpoints[0].GetComponent<Checkpoint>().lamp.activeSelf);
	}
}
