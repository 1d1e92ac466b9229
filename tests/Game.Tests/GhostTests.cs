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
		level.SetReplayPathTEMP(ReplayController.I.GenerateJsonPath());
		string text = level.GetReplayPathTEMP();
		Assert.Equal(string.Join("i", 0.12f, 0f, 0, 0.5f, 4.57f, 12, 1.25f, 10f, -30, -0.5f, 15f, 359), text);
	}

	[Fact]
	public void GhostFollowsTheChosenReplayAndVanishesAtItsEnd()
	{
		MenuContent.Boot(menu => menu.levels[0].SetPoints(100));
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
