using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Job 15: the ghost replay. A race records the car's path (SplineController.path_recording, five samples a
// second); ReplayController.GenerateJsonPath writes it as text, saved with the level; map_go_with_ghost starts
// a race against a chosen replay, whose ghost car (the SplineController the ghost gets) follows that path and
// vanishes at its end.
public class GhostTests
{
	static readonly CarPath[] recorded =
	{
		new CarPath { y = 0.123f, z = 0f, a = 0 },
		new CarPath { y = 0.5f, z = 4.567f, a = 12 },
		new CarPath { y = 1.25f, z = 9.999f, a = -30 },
		new CarPath { y = -0.5f, z = 15f, a = 359 },
	};

	static void Record()
	{
		SplineController.path_recording.Clear();
		SplineController.path_recording.AddRange(recorded);
	}

	[Fact]
	public void RecordedPathIsSavedWithTheLevelAsText()
	{
		MenuContent.Boot();
		Record();
		Level level = Menu.I.levels[1];
		// On a device whose decimal mark is a comma the text is the same, as other devices read it.
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			level.SetReplayPathTEMP(ReplayController.I.GenerateJsonPath());
		}
		finally
		{
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
		string text = level.GetReplayPathTEMP();
		Assert.Equal("0.12i0i0i0.5i4.57i12i1.25i10i-30i-0.5i15i359", text);
	}

	[Fact]
	public void GhostFollowsTheChosenReplayAndVanishesAtItsEnd()
	{
		MenuContent.Boot(menu =>
		{
			menu.levels[0].SetPoints(100);
			// The car's body: a mesh of three submeshes, as a model with three materials has.
			Engine.Prefab(() =>
			{
				GameObject body = new GameObject("body", typeof(MeshRenderer));
				body.AddComponent<MeshFilter>().sharedMesh = new Mesh { subMeshCount = 3 };
				body.transform.SetParent(Main.I.cars[0].prefab.transform);
				return body;
			});
		});
		Record();
		MenuContent.Tap("main_play");
		MenuContent.Tap("level_1/lvl_1");
		ReplayController.current_replay = new Replay { name = "rival", time = 300, path = ReplayController.I.GenerateJsonPath() };
		// The game keeps map_go_with_ghost hidden on every level panel (shared/KEEP.md): its handler runs as a tap would.
		MenuContent.Click(Menu.I.map_go_with_ghost);
		Assert.True(CarController.is_play_with_ghost);
		Assert.Same(Menu.I.w_garage, WindowGUI.current);

		// The race: the copy of the car behind the player's becomes the ghost, which sets off on the first throttle.
		MenuContent.Tap("butt_go");
		Engine.Run(180);
		MenuContent.Tap("intro_2_go");
		GameObject ghost = SplineController.I.gameObject;
		Assert.NotSame(CarController.I.gameObject, ghost);
		// Its parts became one mesh of their submeshes.
		Assert.NotNull(ghost.GetComponent<MeshFilter>());
		// It read the replay's text: the same points, to two decimals.
		Assert.Equal(recorded.Length, SplineController.path.Count);
		for (int i = 0; i < recorded.Length; i++)
		{
			Assert.Equal(Mathf.Round(recorded[i].y * 100f) / 100f, SplineController.path[i].y);
			Assert.Equal(Mathf.Round(recorded[i].z * 100f) / 100f, SplineController.path[i].z);
			Assert.Equal(recorded[i].a, SplineController.path[i].a);
		}

		// 0.2 s a point: at 0.4 s it is on the third point, and gone after 0.6 s, leaving its smoke there.
		Scenes.Drive(23);
		Assert.Equal(10f, ghost.transform.position.z, 1);
		Engine.Run(20);
		Assert.False(ghost);
		GameObject smoke = GameObject.Find(Main.I.smoke_for_ghost.name + "(Clone)");
		Assert.NotNull(smoke);
		Assert.Equal(15f, smoke.transform.position.z, 2);
	}
}
