using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The front-end story scenes: "story" (StoryControl: notice, loading bars, login with the terms toggle,
// slides, then "Launch") and "story02" (StoryControl02: notice, a loading bar, slides, a second bar, then
// "loader"); "Launch" starts the game as the boot scene does. Their windows wait hidden until the code
// shows them, and their buttons call the scripts as the scene binds them.
public static partial class Scenes
{
	static void RegisterStory()
	{
		Engine.AddScene("story", Story);
		Engine.AddScene("story02", Story02);
		Engine.AddScene("Launch", () => new GameObject("Launch").AddComponent<LoadMainMenuWhenStart>());
	}

	static List<Sprite> Slides(int count)
	{
		List<Sprite> slides = new List<Sprite>();
		for (int i = 0; i < count; i++)
		{
			Sprite slide = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
			slide.name = "slide_" + i;
			slides.Add(slide);
		}
		return slides;
	}

	// Two bar steps of half the bar each with a pause between: 2.5 s a round.
	static List<RandomLoad> Steps()
	{
		return new List<RandomLoad> { new RandomLoad { duration = 1f, addProcess = 0.5f, tips = "textures" }, new RandomLoad { duration = 1f, addProcess = 0.5f, tips = "sounds" } };
	}

	static List<RandomLoad> Pauses()
	{
		return new List<RandomLoad> { new RandomLoad { duration = 0.5f } };
	}

	static UnityEngine.UI.Button Clicks(GameObject go, UnityEngine.Events.UnityAction call)
	{
		UnityEngine.UI.Button button = go.GetComponent<UnityEngine.UI.Button>() ?? go.AddComponent<UnityEngine.UI.Button>();
		button.onClick.AddListener(call);
		return button;
	}

	static void Hidden(params GameObject[] list)
	{
		foreach (GameObject go in list)
			go.SetActive(false);
	}

	static void Story()
	{
		StoryControl story = new GameObject("story").AddComponent<StoryControl>();
		story.loadingTips = new List<string> { "Fuelling the cars", "Waking the zombies" };
		story.loadProcessList = Steps();
		story.delayTimeList = Pauses();
		story.StorySprites = Slides(3);
		Engine.FillReferences(story);
		story.loading_Image.fillAmount = 0f;
		story.SureToggle.transform.SetParent(story.loginObj.transform);
		story.SureToggle.isOn = false;
		story.SureToggle.onValueChanged.AddListener(on => story.ClickToggle());
		GameObject login = new GameObject("login_btn");
		login.transform.SetParent(story.loginObj.transform);
		Clicks(login, story.ClickLoginBtn);
		Clicks(story.startBtn, story.ClickStartBtn);
		story.PopupTips.transform.SetParent(story.loginObj.transform);
		story.popup.SetParent(story.loginObj.transform);
		story.popup.position = new Vector3(0, -5, 0);
		story.StorySprite.transform.SetParent(story.storyObj.transform);
		Clicks(story.StorySprite.gameObject, story.ClickStoryBtn);
		story.nextObj.transform.SetParent(story.storyObj.transform);
		Hidden(story.startBtn, story.loginObj, story.PopupTips, story.storyObj, story.loadToStoryObj, story.loadToGameObj, story.loadingTipsObj);
	}

	static void Story02()
	{
		StoryControl02 story = new GameObject("story02").AddComponent<StoryControl02>();
		story.LoadTipsList = new List<string> { "Fuelling the cars" };
		story.loadProcessList = Steps();
		story.delayTimeList = Pauses();
		story.LoadTipsList02 = new List<string> { "Waking the zombies" };
		story.loadProcessList02 = Steps();
		story.delayTimeList02 = Pauses();
		story.StorySprites = Slides(2);
		Engine.FillReferences(story);
		story.LoadProcessObj.transform.SetParent(story.LoadResObj.transform);
		story.Btn_start.transform.SetParent(story.LoadResObj.transform);
		Clicks(story.Btn_start, story.ClickStartBtn);
		story.StorySprite.transform.SetParent(story.StoryLineObj.transform);
		Clicks(story.StorySprite.gameObject, story.ClickStoryBtn);
		Hidden(story.baRongBaChi, story.LoadResObj, story.StoryLineObj, story.LoadTipObj);
	}
}
