using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 28: the levels' scenery and obstacles, as the space rocket's winter level holds them, run over the frames
// of a race through it without errors; the flame car's shots break the snowman and melt the ice crystal.
public class SceneryTests : System.IDisposable
{
	public void Dispose()
	{
		MenuContent.Fresh();
	}

	static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	[Fact]
	public void SceneryMovesAndObstaclesReactAsTheCarDrivesThrough()
	{
		StringWriter errors = new StringWriter();
		TextWriter console = System.Console.Error;
		System.Console.SetError(errors);
		try
		{
			RaceTests.ToRace(4);
			Transform ship = GameObject.Find("ship").transform, witch = GameObject.Find("moon_witch").transform;
			Vector3 ship_start = ship.position;
			Zombie zombie = Object.FindObjectsOfType<Zombie>()[0];
			Collider box = Find<Collider>("wood_box");
			Collider[] corpses = Find<ZombieCorpses>("zombie_corpses").colliders;
			TramplinBarrel board = Find<TramplinBarrel>("tramplin_barrel");
			Tramplin crush = Find<Tramplin>("tramplin_crush");
			TheBat bat = Find<TheBat>("bat");
			GameObject bird = Find<DynamicAccessor>("bird_spawn").obj;
			// Seen by the camera: the zombie has woken, stands on the ground and walks; the box's and the corpses'
			// colliders came on. The bird waits hidden.
			Assert.True(zombie.enabled && zombie.anim.enabled);
			Assert.Equal(-0.5f + zombie.height, zombie.transform.position.y, 3);
			Assert.True(zombie.transform.position.z > 40);
			Assert.True(box.enabled && corpses.All(col => col.enabled));
			Assert.False(bird.activeSelf);

			Scenes.Drive(330);
			// The background follows the car; the horizon has laid its second part.
			Assert.Equal((CarController.I.mytrans.position.z + 50 + 9) * 0.5f, GameObject.Find("hills").transform.position.z, 3);
			Assert.Equal(3, Object.FindObjectsOfType<MoveBackground>().Length);
			Assert.NotEqual(ship_start.y, ship.position.y);
			Assert.NotEqual(Quaternion.identity, GameObject.Find("windmill").transform.rotation);
			Assert.NotEqual(Vector3.one, GameObject.Find("sign").transform.localScale);
			Assert.NotEqual(Vector2.zero, Find<Renderer>("sea").material.mainTextureOffset);
			Assert.Equal(new Vector4(1, 1, 0, 0), Find<Renderer>("road").lightmapScaleOffset);
			// The barrel blew up (its explosion runs on its own), the snowman smokes, the bus burns, the ramps broke,
			// fell and looped, the bat flies off and the bird took off over the car.
			Assert.Null(GameObject.Find("barrel_big"));
			Assert.NotNull(GameObject.Find("explosion/light").GetComponent<WFX_LightFlicker>());
			Assert.True(Find<SnowMan>("snow_man").smoke.activeSelf);
			Assert.True(GameObject.Find("bus").GetComponent<BusDestroy>().expl.activeSelf);
			Assert.All(crush.parts, part => Assert.False(part.isKinematic));
			Assert.True(board.is_anim && board.board.localRotation != Quaternion.identity);
			Animation loop = Find<TramplinCircle>("tramplin_circle").anim;
			Assert.True(loop[loop.clip.name].enabled);
			Assert.True(bat.enabled && bat.transform.position.y > 2);
			Assert.True(bird.activeSelf);
			// The witch waits 3 to 6 s at one side of the moon, then flies across it.
			Assert.Contains(Enumerable.Range(0, 600).Select(i => { Engine.Frame(); return witch.localPosition.x; }), x => x > -0.4f && x < 0.05f);
		}
		finally
		{
			System.Console.SetError(console);
		}
		Assert.DoesNotMatch("Exception|Error", errors.ToString());
	}

	[Fact]
	public void TheFlameBreaksTheSnowmanAndMeltsTheIceCrystal()
	{
		// The level's car, car 3, with a flame of 20 rounds.
		RaceTests.ToRace(4, () => Main.SET_SecurePlayersPrefs("c3gun", 1));
		SnowMan snowman = Find<SnowMan>("snow_man");
		IceCrystal crystal = Find<IceCrystal>("ice_crystal");
		Scenes.Drive(15);
		Scenes.Tap(Menu.I.butt_fire.trans.gameObject);
		Engine.Run(30);
		// The beam reached the snowman 15 m ahead, which broke apart: pieces at half size, its script done.
		Assert.Equal(14.5f, CarController.I.fire_laser.rayImpact.position.z, 3);
		Assert.False(snowman);
		Assert.Equal(0.5f, snowman.trans[0].localScale.x, 3);

		// Past the zombie at 40 m, the crystal 10 m ahead is shot: its pieces shrink and it is gone 3 s later.
		Scenes.Drive(120);
		Scenes.Tap(Menu.I.butt_fire.trans.gameObject);
		Engine.Run(30);
		Assert.True(crystal.parts[0].localScale.x < 1);
		Engine.Run(180);
		Assert.False(crystal);
	}
}
