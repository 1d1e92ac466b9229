using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BootTests
{
	[Fact]
	public void BootSceneAsksForTheLoaderScene()
	{
		Engine.Reset();
		Engine.AddScene("boot", () => new GameObject("boot").AddComponent<LoadMainMenuWhenStart>());
		Engine.AddScene("loader", () => new GameObject("loader"));
		Engine.LoadNow("boot");
		Engine.Frame();
		Assert.Equal("loader", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void BootReachesTheMainMenuWithMusic()
	{
		PlayerPrefs.DeleteAll();
		Menu.is_first_load_garage = true;
		Scenes.Register();
		Engine.LoadNow("boot");
		Engine.Run(300);
		Assert.Equal("garage", SceneManager.GetActiveScene().name);
		Assert.Same(Menu.I.w_main_menu, WindowGUI.current);
		Assert.True(Menu.I.w_main_menu.gameObject.activeSelf);
		Assert.True(SoundScript.MenuMusic.isPlaying);
	}
}
