using UnityEngine;
using Xunit;

// Job 28: the levels' scenery and obstacles, each built as a level holds it, run over frames without errors.
public class SceneryTests
{
	class Scenery
	{
		public Transform car;
		public MoveBackground hills, horizon;
		public FloatingObject floating;
		public MoonWitch witch;
		public RotateObj rotating;
		public ScaleAnimator scaling;
		public water water;
		public Zombie zombie;
		public DynamicObstacle box;
		public IceCrystal crystal;
		public SnowMan snowman;
	}

	static T Add<T>(string name, Vector3 position) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<MeshRenderer>();
		return Scenes.Add<T>(go);
	}

	static Transform[] Parts(Component owner, int count)
	{
		Transform[] parts = new Transform[count];
		for (int i = 0; i < count; i++)
		{
			parts[i] = new GameObject(owner.name + "_part_" + i).transform;
			parts[i].SetParent(owner.transform);
			parts[i].gameObject.AddComponent<BoxCollider>();
			parts[i].gameObject.AddComponent<Rigidbody>();
		}
		return parts;
	}

	static Scenery Build()
	{
		Scenery s = new Scenery();
		Engine.Reset();
		CarController.is_gameover = false;
		Main.current_level = null;
		Engine.AddScene("scenery", () =>
		{
			Camera cam = new GameObject("camera").AddComponent<Camera>();
			cam.transform.position = new Vector3(0, 2, -10);
			GameObject ground = new GameObject("ground");
			ground.layer = 15;
			ground.AddComponent<BoxCollider>().size = new Vector3(20, 1, 400);
			s.car = new GameObject("car").transform;
			MoveBackground.SetTargetTransform(s.car);

			s.hills = Add<MoveBackground>("hills", new Vector3(0, 5, 50));
			s.hills.speed = 0.5f;
			s.horizon = Add<MoveBackground>("horizon", new Vector3(0, 5, 100));
			s.horizon.type = MoveType.horizont;
			s.horizon.is_constructor = true;
			s.horizon.speed = 0.9f;
			s.floating = Add<FloatingObject>("ship", new Vector3(0, 1, 5));
			s.witch = Add<MoonWitch>("witch", Vector3.zero);
			s.rotating = Add<RotateObj>("windmill", new Vector3(3, 2, 5));
			s.rotating.vector = new Vector3(0, 0, 90);
			s.scaling = Add<ScaleAnimator>("sign", new Vector3(-3, 2, 5));
			s.water = Add<water>("water", new Vector3(0, -1, 5));

			// A zombie sleeps until the camera sees it.
			s.zombie = Add<Zombie>("zombie", new Vector3(0, 2, 5));
			s.zombie.ztr = s.zombie.transform;
			s.zombie.gameObject.AddComponent<BoxCollider>().enabled = false;
			s.zombie.anim.clip = new AnimationClip { name = "walk", length = 1 };
			s.zombie.enabled = false;

			s.box = Add<DynamicObstacle>("wood_box", new Vector3(1, 1, -20));
			s.box.gameObject.AddComponent<BoxCollider>();

			s.crystal = Add<IceCrystal>("ice_crystal", new Vector3(2, 1, 12));
			s.crystal.gameObject.AddComponent<BoxCollider>();
			s.crystal.parts = Parts(s.crystal, 2);
			s.crystal.angles = new[] { 10f, -10f };

			s.snowman = Add<SnowMan>("snow_man", new Vector3(-2, 1, 12));
			s.snowman.col = s.snowman.gameObject.AddComponent<BoxCollider>();
			s.snowman.trans = Parts(s.snowman, 3);
			s.snowman.rigs = new[] { s.snowman.trans[0].GetComponent<Rigidbody>() };
		});
		Engine.LoadNow("scenery");
		return s;
	}

	[Fact]
	public void SceneryMovesAndReactsOverFrames()
	{
		Scenery s = Build();
		Engine.Frame();
		Vector3 floating_start = s.floating.transform.position;
		Vector3 witch_start = s.witch.transform.localPosition;
		Vector3 scale_start = s.scaling.transform.localScale;
		// A box out of sight sleeps with its collider off.
		Assert.False(s.box.GetComponent<Collider>().enabled);
		s.box.transform.position = new Vector3(1, 1, 8);
		s.crystal.StartDestroy();
		Engine.Run(30);

		// The car drives on: the background follows at its speed; the horizon, the first of its kind, has laid its
		// second part (hills, horizon and that copy).
		for (int i = 0; i < 60; i++)
		{
			s.car.position += Vector3.forward;
			Engine.Frame();
		}
		Assert.Equal((60 + 50 + 9) * 0.5f, s.hills.transform.position.z, 3);
		Assert.Equal(3, Object.FindObjectsOfType<MoveBackground>().Length);
		Assert.NotEqual(floating_start, s.floating.transform.position);
		Assert.True(s.floating.transform.position.z < floating_start.z);
		Assert.NotEqual(Quaternion.identity, s.rotating.transform.rotation);
		Assert.NotEqual(scale_start, s.scaling.transform.localScale);
		Assert.NotEqual(Vector2.zero, s.water.GetComponent<Renderer>().material.mainTextureOffset);

		// Seen by the camera: the zombie wakes, stands on the ground and walks; the box's collider comes on.
		Assert.True(s.zombie.enabled);
		Assert.Equal(0.5f + s.zombie.height, s.zombie.transform.position.y, 3);
		Assert.NotEqual(5f, s.zombie.transform.position.z);
		Assert.True(s.box.GetComponent<Collider>().enabled);

		// The snowman broke apart at once: collider gone, pieces at half size, its script removed.
		Assert.Null(s.snowman.GetComponent<Collider>());
		Assert.Equal(0.5f, s.snowman.trans[0].localScale.x, 3);
		Assert.Null(s.snowman.GetComponent<SnowMan>());

		// The hit crystal shrinks its pieces and is gone 3 s later; the witch has flown by then.
		Assert.Null(s.crystal.GetComponent<Collider>());
		Assert.True(s.crystal.parts[0].localScale.x < 1f);
		Engine.Run(300);
		Assert.False(s.crystal);
		Assert.NotEqual(witch_start, s.witch.transform.localPosition);
	}
}
