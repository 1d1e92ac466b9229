using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Job 25: the front-end story scenes.
public class StoryTests
{
	static T Start<T>(string scene) where T : Component
	{
		PlayerPrefs.DeleteAll();
		Application.systemLanguage = SystemLanguage.English;
		Scenes.Register();
		Engine.LoadNow(scene);
		Engine.Frame();
		return Object.FindObjectsOfType<T>()[0];
	}

	// A player's press on a UI button: it acts only while shown and enabled.
	static void Press(GameObject go)
	{
		UnityEngine.UI.Button button = go.GetComponent<UnityEngine.UI.Button>();
		if (button.isActiveAndEnabled && button.interactable)
			button.onClick.Invoke();
		Engine.Frame();
	}

	static void Seconds(float seconds)
	{
		Engine.Run((int)(seconds * 60));
	}

	[Fact]
	public void StoryRunsTheBarsLoginAndSlidesThenLaunchLoadsTheGame()
	{
		StoryControl story = Start<StoryControl>("story");
		Assert.False(story.baRongBaChi.activeSelf);
		Assert.Equal("Fuelling the cars", story.loadingTips_Text.text);
		Seconds(1.5f);
		Assert.Equal(0.5f, story.loading_Image.fillAmount, 2);
		Assert.False(story.startBtn.activeSelf);
		// The second round starts its bar again with the next tip.
		Seconds(2f);
		Assert.Equal("Waking the zombies", story.loadingTips_Text.text);
		Seconds(2.6f);
		Assert.True(story.startBtn.activeSelf);
		Assert.False(story.loading_Image.gameObject.activeSelf);

		Press(story.startBtn);
		Seconds(1.1f);
		Assert.True(story.loginObj.activeSelf);
		Seconds(1f);
		Assert.Equal(0f, story.popup.position.y, 2);

		story.SureToggle.isOn = true;
		Press(GameObject.Find("login_btn"));
		Seconds(1.1f);
		Assert.True(story.storyObj.activeSelf);
		Assert.Equal("slide_0", story.StorySprite.sprite.name);
		// Slides refuse taps while the button waits after each change.
		Press(story.StorySprite.gameObject);
		Assert.Equal("slide_0", story.StorySprite.sprite.name);
		Seconds(2f);
		Press(story.StorySprite.gameObject);
		Seconds(2f);
		Assert.Equal("slide_1", story.StorySprite.sprite.name);
		Press(story.StorySprite.gameObject);
		Seconds(2f);
		Assert.Equal("slide_2", story.StorySprite.sprite.name);
		Press(story.StorySprite.gameObject);
		Assert.Equal("Launch", SceneManager.GetActiveScene().name);
		Engine.Run(300);
		Assert.Equal("garage", SceneManager.GetActiveScene().name);
	}

	// The harmless mistake: logging in without accepting the terms shows the hint for a while and
	// leaves the login open.
	[Fact]
	public void LoginWithoutTheTermsToggleShowsItsHint()
	{
		StoryControl story = Start<StoryControl>("story");
		Seconds(5.2f);
		Press(story.startBtn);
		Seconds(1.1f);
		GameObject login = GameObject.Find("login_btn");

		Press(login);
		Assert.True(story.PopupTips.activeSelf);
		Seconds(1.1f);
		Assert.True(story.loginObj.activeSelf);
		Assert.False(story.loadToStoryObj.activeSelf);
		Seconds(1f);
		Assert.False(story.PopupTips.activeSelf);
		Seconds(2f);
		Assert.False(story.storyObj.activeSelf);
	}

	[Fact]
	public void Story02ShowsTheNoticeBarsAndSlidesThenLoadsTheLoader()
	{
		StoryControl02 story = Start<StoryControl02>("story02");
		// Two tips: the one pass over the bar's steps still ends with the start button.
		story.LoadTipsList.Add("Waking the zombies");
		Assert.True(story.baRongBaChi.activeSelf);
		Seconds(2.1f);
		Assert.False(story.baRongBaChi.activeSelf);
		Assert.True(story.LoadResObj.activeSelf);
		Assert.False(story.Btn_start.activeSelf);
		Seconds(2.6f);
		Assert.True(story.Btn_start.activeSelf);
		Assert.Equal(1f, story.LoadProcess.fillAmount, 2);
		Assert.NotEqual(Quaternion.identity, story.LoadImage.localRotation);

		Press(story.Btn_start);
		Assert.False(story.LoadResObj.activeSelf);
		Assert.True(story.StoryLineObj.activeSelf);
		Seconds(2f);
		Press(story.StorySprite.gameObject);
		Seconds(2f);
		Assert.Equal("slide_1", story.StorySprite.sprite.name);
		Press(story.StorySprite.gameObject);
		Assert.True(story.LoadTipObj.activeSelf);
		Assert.Equal("Waking the zombies", story.LoadTipText02.text);
		Seconds(1.5f);
		Assert.Equal("50.00%", story.LoadProcessText02.text);
		Seconds(1.2f);
		Assert.Equal("loader", SceneManager.GetActiveScene().name);
	}
}
