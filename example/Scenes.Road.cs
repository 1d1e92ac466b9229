using System;
using System.Linq;
using UnityEngine;

// The road's content: the road itself, the background that follows the car, the obstacles on the road and
// the parts the random level and the survival run are laid from.
public static partial class Scenes
{
	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	// A stretch of road: the ground that zombies and the random level cast against (layer 15) and, in the same
	// box, the floor the car finds under its wheels.
	static GameObject Road(string name, Vector3 center, Vector3 size)
	{
		GameObject ground = new GameObject(name);
		ground.layer = 15;
		ground.AddComponent<MeshRenderer>();
		GameObject floor = Child(ground, "floor");
		floor.layer = (int)Physics_layers.floor;
		foreach (GameObject go in new[] { ground, floor })
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.center = center;
			box.size = size;
		}
		return ground;
	}

	// A piece of scenery with its renderer and script.
	static T Scenery<T>(string name, Vector3 position, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = position;
		go.AddComponent<MeshRenderer>();
		return Add<T>(go);
	}

	// The background: hills that follow the car with a windmill and the moon the witch flies across (turned to
	// face her way), the horizon laid part after part with a ship afloat on its water, a pulsing sign by the
	// road, and the lightmap the road was baked with.
	static void Background(Renderer road)
	{
		MoveBackground hills = Scenery<MoveBackground>("hills", new Vector3(0, 5, 50));
		hills.type = MoveType.mountain;
		hills.speed = 0.5f;
		Scenery<RotateObj>("windmill", new Vector3(3, 2, 0), hills.transform).vector = new Vector3(0, 0, 90);
		Transform moon = Child(hills.gameObject, "moon").transform;
		moon.localScale = Vector3.one * 50;
		Scenery<MoonWitch>("moon_witch", Vector3.zero, moon).transform.localRotation = Quaternion.Euler(0, 180, 0);
		MoveBackground horizon = Scenery<MoveBackground>("horizon", new Vector3(0, 5, 100));
		horizon.type = MoveType.horizont;
		horizon.is_constructor = true;
		horizon.speed = 0.9f;
		Scenery<water>("sea", new Vector3(0, -4, 0), horizon.transform);
		horizon.floating_objects = new[] { Scenery<FloatingObject>("ship", new Vector3(0, -3, 0), horizon.transform) };
		Scenery<ScaleAnimator>("sign", new Vector3(-3, 1, 10));
		LightingSetting lightmaps = Add<LightingSetting>(new GameObject("lightmaps"));
		lightmaps.baked_objects = new[] { new LMSetting { ren = road, lm_offset = new Vector4(1, 1, 0, 0) } };
	}

	// A thing on the road with its renderer and a box of its tag that the car reaches (a trigger) or bumps.
	static GameObject Thing(string name, string tag, Vector3 position, bool trigger = true)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.position = position;
		go.AddComponent<MeshRenderer>();
		go.AddComponent<BoxCollider>().isTrigger = trigger;
		return go;
	}

	// The explosion a smashed obstacle sets off, hidden in it: particles held back a frame and restarted, their
	// mesh billboard and a flickering light, all gone when the particles end.
	static GameObject Explosion(GameObject owner)
	{
		GameObject go = Child(owner, "explosion");
		go.AddComponent<ParticleSystem>();
		go.AddComponent<ParticleSystemRenderer>();
		go.AddComponent<CFX_AutoDestructShuriken>();
		go.AddComponent<CFX_ShurikenThreadFix>();
		go.AddComponent<WFX_ParticleMeshBillboard>().part = go.GetComponent<ParticleSystem>();
		Child(go, "light").AddComponent<Light>().gameObject.AddComponent<WFX_LightFlicker>();
		go.SetActive(false);
		return go;
	}

	// What the car sets off when it smashes the thing: the explosion, freed from the thing first.
	static void Smashed(GameObject thing, GameObject effect)
	{
		DynamicAccessor accessor = thing.AddComponent<DynamicAccessor>();
		accessor.obj = effect;
		accessor.trans = effect.transform;
	}

	static GameObject BarrelAt(Vector3 position)
	{
		GameObject barrel = Thing("barrel_big", "barrel_big", position);
		Smashed(barrel, Explosion(barrel));
		return barrel;
	}

	// A wooden box that sleeps, its collider off, until the camera sees it.
	static GameObject WoodBoxAt(Vector3 position)
	{
		GameObject box = Thing("wood_box", "wood_box", position, false);
		box.AddComponent<Rigidbody>();
		box.AddComponent<DynamicObstacle>();
		return box;
	}

	// The pieces a thing falls apart into, on the layer they keep until they fly off.
	static Transform[] Pieces(GameObject owner, int count, int layer = 0)
	{
		Transform[] pieces = new Transform[count];
		for (int i = 0; i < count; i++)
		{
			GameObject piece = Child(owner, owner.name + "_piece");
			piece.layer = layer;
			piece.tag = owner.tag;
			piece.AddComponent<BoxCollider>();
			piece.AddComponent<Rigidbody>().isKinematic = true;
			pieces[i] = piece.transform;
		}
		return pieces;
	}

	// A snowman: hit, it smokes; its script, off until the flame reaches it, breaks it apart.
	static GameObject SnowManAt(Vector3 position)
	{
		GameObject go = Thing("snow_man", "snow_man", position);
		SnowMan snowman = go.AddComponent<SnowMan>();
		snowman.col = go.GetComponent<Collider>();
		snowman.trans = Pieces(go, 3, (int)Physics_layers.floor_only_for_zombie);
		snowman.rigs = snowman.trans.Select(t => t.GetComponent<Rigidbody>()).ToArray();
		Engine.FillReferences(snowman);
		snowman.smoke.SetActive(false);
		snowman.enabled = false;
		return go;
	}

	// An ice crystal: the flame's target, with pieces the car crashes into (the zombies' floor layer); its
	// script, off until the flame reaches it, shrinks them away.
	static GameObject IceCrystalAt(Vector3 position)
	{
		GameObject go = Thing("ice_crystal", "ice_crystal", position, false);
		IceCrystal crystal = go.AddComponent<IceCrystal>();
		crystal.parts = Pieces(go, 2, (int)Physics_layers.floor_only_for_zombie);
		crystal.angles = new[] { 10f, -10f };
		Engine.FillReferences(crystal);
		crystal.smoke.SetActive(false);
		crystal.enabled = false;
		return go;
	}

	static GameObject BusAt(Vector3 position)
	{
		GameObject bus = Thing("bus", "bus", position);
		GameObject explosion = Explosion(bus);
		Smashed(bus, explosion);
		bus.AddComponent<BusDestroy>().expl = explosion;
		return bus;
	}

	// The ramps, one after another from z: one that breaks under the car, one propped on a barrel, a loop and
	// a jump pad.
	static Transform[] Ramps(Transform parent, float z)
	{
		GameObject crush = Thing("tramplin_crush", "tramplin_crush", new Vector3(0, 0, z));
		crush.AddComponent<Tramplin>().parts = Pieces(crush, 2).Select(t => t.GetComponent<Rigidbody>()).ToArray();
		GameObject board = Thing("tramplin_barrel", "tramplin_barrel", new Vector3(0, 0, z + 5));
		Add<TramplinBarrel>(board);
		GameObject loop = Thing("tramplin_circle", "tramplin_circle", new Vector3(0, 0, z + 10));
		Add<TramplinCircle>(loop).anim.clip = new AnimationClip { name = "loop", length = 3 };
		GameObject jumper = Thing("tramplin_jumper", "tramplin_jumper", new Vector3(0, 0, z + 15));
		Add<TramplinJumper>(jumper).anim.clip = new AnimationClip { name = "jump", length = 1 };
		Transform[] ramps = { crush.transform, board.transform, loop.transform, jumper.transform };
		foreach (Transform ramp in ramps)
			ramp.SetParent(parent, false);
		return ramps;
	}

	// The road's obstacles on a level, in the order the car meets them: a snowman, a barrel, an ice crystal, a
	// bus, the ramps, a bat, the spot where a bird takes off, zombie corpses (their colliders come on once
	// seen) and a wooden box.
	static void Obstacles()
	{
		SnowManAt(new Vector3(0, 0, 15));
		BarrelAt(new Vector3(0, 0, 25));
		IceCrystalAt(new Vector3(0, 0.5f, 50));
		BusAt(new Vector3(0, 0, 60));
		Ramps(null, 65);
		Thing("bat", "bat", new Vector3(0, 2, 90)).AddComponent<TheBat>().enabled = false;
		GameObject bird = Thing("bird", "bird", new Vector3(0, 3, 95));
		objDestructor flight = bird.AddComponent<objDestructor>();
		flight.is_bird = true;
		flight.timeToDestruct = 10;
		Smashed(Thing("bird_spawn", "bird_spawn", new Vector3(0, 0, 95)), bird);
		GameObject corpses = Thing("zombie_corpses", "Untagged", new Vector3(3, 0, 110), false);
		corpses.AddComponent<ZombieCorpses>().colliders = Pieces(corpses, 2).Select(t => t.GetComponent<Collider>()).ToArray();
		foreach (Collider col in corpses.GetComponentsInChildren<Collider>())
			col.enabled = false;
		WoodBoxAt(new Vector3(0, 0.5f, 120));
	}

	// A road part of the random level: 140 m of road whose ground reaches 5 m on past its end (where the next part or
	// a gap's zombies stand), with a fuel checkpoint at 100 m; its first part starts 20 m behind the car.
	static GameObject Part(string name)
	{
		GameObject part = Road(name, new Vector3(0, -0.5f, 72.5f), new Vector3(10, 1, 145));
		CheckpointAt(new Vector3(0, 0, 100)).transform.SetParent(part.transform);
		return part;
	}

	// The random level (a road of random parts to a finish, saved to be played again) or the survival run
	// (parts laid on ahead of the car without end, a checkpoint in every second gap): the parts to pick from
	// (a hole after part 2, which the code lays on city and forest roads only), the special part with ramps and a
	// zombie area, the holes of each difficulty and the bomb road, the zombie kinds (the fat one last), the boss,
	// obstacles (the last two for winter), the checkpoint, the finish line and each setting's sky, backgrounds and
	// road material.
	static void EndlessScene(bool endless)
	{
		Add<RoadManager>(new GameObject("_RoadManager"));
		EndlessLevel level = new GameObject("EndlessLevel").AddComponent<EndlessLevel>();
		level.is_endless = endless;
		level.spawn_checkpoint = 2;
		level.current_part = Part("start_part");
		level.current_part.transform.position = new Vector3(0, 0, -20);
		level.parts = new EndlessLevel.Parts[3];
		for (int i = 0; i < level.parts.Length; i++)
		{
			int n = i;
			level.parts[i] = new EndlessLevel.Parts { go = Engine.Prefab(() => Part("part_" + n)), is_yama = i == 2 };
		}
		level.additional_parts = new[] { new EndlessLevel.Parts { go = Engine.Prefab(() =>
		{
			GameObject part = Part("special_part");
			SpecialRandomPart special = part.AddComponent<SpecialRandomPart>();
			special.tramplins_for_move = Ramps(part.transform, 40);
			special.zombies_respawn_area = new[] { Thing("zombies_area", "Untagged", new Vector3(0, 0, 100), false).GetComponent<Collider>() };
			special.zombies_respawn_area[0].transform.SetParent(part.transform);
			return part;
		}) } };
		level.razlom = new GameObject("razlom");
		level.razloms_yama = new[] { "easy", "normal", "big" }.Select(d => new EndlessLevel.Razlom { prefab = Engine.Prefab(() => new GameObject("hole_" + d)), length = 20 }).ToArray();
		level.razlom_bombs = new EndlessLevel.Razlom { length = 30, prefab = Engine.Prefab(() =>
		{
			GameObject road = new GameObject("bomb_road", typeof(MeshRenderer));
			RazlomRoadBombs bombs = road.AddComponent<RazlomRoadBombs>();
			bombs.gos = new GameObject[3];
			for (int i = 0; i < bombs.gos.Length; i++)
			{
				bombs.gos[i] = Thing("bombs_" + (RazlomDifficulty)i, "bomb", new Vector3(0, 0, 15));
				bombs.gos[i].transform.SetParent(road.transform);
				bombs.gos[i].AddComponent<DynamicAccessor>().is_can_revive = true;
			}
			return road;
		}) };
		ZombieType[] kinds = { ZombieType.crawl, ZombieType.walk, ZombieType.run, ZombieType.with_barrel, ZombieType.walk, ZombieType.fat };
		level.zombies = kinds.Select(kind => Engine.Prefab(() => AddZombie(Vector3.zero, kind).gameObject)).ToArray();
		level.zombie_boss = Engine.Prefab(() => AddZombie(Vector3.zero, ZombieType.tank).gameObject);
		level.sign_zombie_boss = Engine.Prefab(() => new GameObject("sign_zombie_boss", typeof(MeshRenderer)));
		level.zombie_run = Engine.Prefab(() => AddZombie(Vector3.zero, ZombieType.run).gameObject);
		Func<Vector3, GameObject>[] obstacles = { BarrelAt, WoodBoxAt, SnowManAt, IceCrystalAt };
		level.barrels_boxes = obstacles.Select(make => new EndlessLevel.Obstacles { go = Engine.Prefab(() => make(Vector3.zero)) }).ToArray();
		level.bus = new EndlessLevel.Obstacles { go = Engine.Prefab(() => BusAt(Vector3.zero)) };
		level.checkpoint = Engine.Prefab(() => CheckpointAt(Vector3.zero));
		level.finish_go = Engine.Prefab(() =>
		{
			GameObject line = new GameObject("finish_line");
			Child(line, "finish").AddComponent<BoxCollider>().isTrigger = true;
			return line;
		});
		level.lvl_settings_parts = Enum.GetNames(typeof(LvlSetting)).Select(setting => new EndlessLevel.LvlSettingParts
		{
			sky = new GameObject("sky_" + setting),
			bg_near = new GameObject("bg_near_" + setting),
			bg_far = new GameObject("bg_far_" + setting),
			road_material = new Material(Shader.Find("Standard")) { name = "road_" + setting },
		}).ToArray();
		Engine.FillReferences(level);
	}
}
