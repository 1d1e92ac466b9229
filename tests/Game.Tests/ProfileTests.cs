using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 17 and 18: the profile's save exchange with the server, the reset window and the nickname.
public class ProfileTests
{
	// A save the server sent, waiting in BridgePHP's fields for the player's choice.
	static void ServerSave(Dictionary<string, int> values)
	{
		BridgePHP.save_keys_and_values = values;
		BridgePHP.save_time = "2026-12-01 10:00";
		BridgePHP.save_json = "{}";
		BridgePHP.is_need_sync_save_progress = true;
	}

	static string Shown(TextMesh label)
	{
		return label.text.Replace(System.Environment.NewLine, " ").Trim();
	}

	[Fact]
	public void ServerSaveChosenAndConfirmedReplacesTheProgress()
	{
		RatingTests.Boot();
		Main.SET_SecurePlayersPrefs("co", 100);
		Main.SET_SecurePlayersPrefs("c5", 1);
		Main.SET_SecurePlayersPrefs("isSound", 1);
		ServerSave(new Dictionary<string, int> { { "co", 9000 }, { "c3", 1 } });
		Menu.I.w_saves.Show();

		RatingTests.Tap("save_server");
		Assert.Same(Menu.I.w_saves_confirm, WindowGUI.current);
		Assert.Equal(Translate.I.DoTranslate("SERVER_CONFIRM"), Shown(Menu.I.save_confirm_label));

		RatingTests.Tap("saves_confirm_ok");
		Assert.Equal(9000, Main.GET_SecurePlayersPrefs("co"));
		Assert.Equal(1, Main.GET_SecurePlayersPrefs("c3"));
		Assert.False(Main.HAS_KeyPlayersPrefs("c5"));
		Assert.Equal(1, Main.GET_SecurePlayersPrefs("isSound"));
		Assert.Equal(1, Main.GET_SecurePlayersPrefs("is_first_sync"));
		Assert.Empty(BridgePHP.save_keys_and_values);
		Assert.False(BridgePHP.is_need_sync_save_progress);
		Assert.Same(Menu.I.w_main_menu, WindowGUI.current);
	}

	[Fact]
	public void DeviceSaveKeepsTheProgressAndCancelLeavesTheChoiceOpen()
	{
		RatingTests.Boot();
		Main.SET_SecurePlayersPrefs("co", 100);
		ServerSave(new Dictionary<string, int> { { "co", 9000 } });
		Menu.I.w_saves_confirm.back_window = Menu.I.w_saves;
		Menu.I.w_saves.Show();

		RatingTests.Tap("save_local");
		Assert.Equal(Translate.I.DoTranslate("DEVICE_CONFIRM"), Shown(Menu.I.save_confirm_label));
		RatingTests.Tap("saves_confirm_cancel");
		Assert.Same(Menu.I.w_saves, WindowGUI.current);
		Assert.True(BridgePHP.is_need_sync_save_progress);

		RatingTests.Tap("save_local");
		RatingTests.Tap("saves_confirm_ok");
		Assert.Equal(100, Main.GET_SecurePlayersPrefs("co"));
		Assert.Empty(BridgePHP.save_keys_and_values);
		Assert.Equal("", BridgePHP.save_time);
		Assert.Equal(1, Main.GET_SecurePlayersPrefs("is_first_sync"));
		Assert.Same(Menu.I.w_main_menu, WindowGUI.current);
	}

	// The exported save, read back into BridgePHP's fields as the server returns it, restores the same
	// progress over a wiped device; keys of cars never bought are not exported.
	[Fact]
	public void ExportedSaveRestoresTheProgress()
	{
		RatingTests.Boot();
		Main.SET_SecurePlayersPrefs("co", 4321);
		Main.SET_SecurePlayersPrefs("c2", 1);
		Main.SET_SecurePlayersPrefs("c2wh", 3);
		Main.SET_SecurePlayersPrefs("l1", 750);
		Menu.I.levels[1].current_points = 750;
		// A level keys its saves by its id, not its place on the map (the extreme level 13 stands at place 11).
		Main.SET_SecurePlayersPrefs("l13", 40);
		System.Array.Find(Menu.I.levels, l => l.id == 13).current_points = 40;
		string json = Menu.I.GETSaves();
		Assert.DoesNotContain("\"c4", json);

		ServerSave(JsonFx.Json.JsonReader.Deserialize<Dictionary<string, int>>(json));
		Main.DELETE_ALLPlayerPrefs();
		Menu.I.SETSaves(true);
		Assert.Equal(4321, Main.GET_SecurePlayersPrefs("co"));
		Assert.Equal(1, Main.GET_SecurePlayersPrefs("c2"));
		Assert.Equal(3, Main.GET_SecurePlayersPrefs("c2wh"));
		Assert.Equal(750, Main.GET_SecurePlayersPrefs("l1"));
		Assert.Equal(40, Main.GET_SecurePlayersPrefs("l13"));
	}

	// The reset window's OK goes back to the main menu; the progress stays.
	[Fact]
	public void ResetOkKeepsTheProgressAndShowsTheMainMenu()
	{
		RatingTests.Boot();
		Main.SET_SecurePlayersPrefs("co", 100);
		Main.SET_SecurePlayersPrefs("c2", 1);

		RatingTests.Tap("main_reset");
		Assert.Same(Menu.I.w_reset_profile, WindowGUI.current);
		RatingTests.Tap("reset_ok");
		Engine.Run(60);
		Assert.Same(Menu.I.w_main_menu, WindowGUI.current);
		Assert.Equal(100, Main.GET_SecurePlayersPrefs("co"));
		Assert.Equal(1, Main.GET_SecurePlayersPrefs("c2"));
	}

	// Job 18: the name typed in the settings becomes the player's name when the settings close.
	[Fact]
	public void NicknameTypedInSettingsBecomesThePlayersName()
	{
		RatingTests.Boot(player_id: 7);
		Assert.False(Menu.I.Canvas_InputField.activeSelf);
		RatingTests.Tap("main_settings");
		Assert.Same(Menu.I.w_settings, WindowGUI.current);
		InputField field = Menu.I.Canvas_InputField.GetComponentInChildren<InputField>();
		Assert.Equal("me", field.text);
		Engine.Run(30);
		Assert.True(field.interactable);

		field.text = "  Neo ";
		field.onEndEdit.Invoke(field.text);
		RatingTests.Tap("settings_close");
		Assert.Equal("Neo", BridgePHP.player.name);
		Assert.False(Menu.I.Canvas_InputField.activeSelf);
	}

	// Without a server account the field stays locked; a field left without typing changes nothing.
	[Fact]
	public void NicknameNeedsAnAccountAndAnEndedEdit()
	{
		RatingTests.Boot(player_id: 0);
		RatingTests.Tap("main_settings");
		InputField field = Menu.I.Canvas_InputField.GetComponentInChildren<InputField>();
		Engine.Run(30);
		Assert.False(field.interactable);

		field.text = "Neo";
		RatingTests.Tap("settings_close");
		Assert.Equal("me", BridgePHP.player.name);
	}
}
