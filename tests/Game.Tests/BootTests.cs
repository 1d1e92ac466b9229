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
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
	}
}
