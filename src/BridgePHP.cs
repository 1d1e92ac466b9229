using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The client side of the game's server. This build asks the server for nothing: it holds the
/// player, the session values and the save exchange fields that other scripts read and write, fills
/// the Halloween rating from the data it is given, and answers country names and flags from the
/// table Resources/Countries.txt (tab-separated: ID, CODE, NAME; the ids are ISO 3166 numbers and
/// 0 means no country).
/// </summary>
public class BridgePHP : MonoBehaviour
{
	public static BridgePHP I;
	// The store the build is made for: the Android store build that the ads and billing code serve.
	public static SN_PLATFORM sn = SN_PLATFORM.GOOGLE_PLAY;
	public static string sid = string.Empty;
	public static string auth_key = string.Empty;
	public static string sid_ids = string.Empty;
	public static Player player = new Player { name = string.Empty };
	public static bool is_loading;
	// A profile save received from the server, waiting for the player to accept it (Menu.SETSaves).
	public static Dictionary<string, int> save_keys_and_values = new Dictionary<string, int>();
	public static string save_time = string.Empty;
	public static string save_json = string.Empty;
	public static bool is_need_sync_save_progress;

	// Country id to {CODE, NAME}; loaded on first use.
	static Dictionary<int, string[]> countries;
	Dictionary<int, Texture> country_textures = new Dictionary<int, Texture>();

	void Awake()
	{
		I = this;
	}

	static void LoadCountries()
	{
		countries = new Dictionary<int, string[]>();
		TextAsset table = Resources.Load<TextAsset>("Countries");
		if (table == null)
		{
			Main.DebugLogError("BridgePHP: no table in Resources/Countries");
			return;
		}
		string[] lines = table.text.Split('\n');
		// The first line is the header.
		for (int i = 1; i < lines.Length; i++)
		{
			string[] cells = lines[i].TrimEnd('\r').Split('\t');
			int id;
			if (cells.Length >= 3 && int.TryParse(cells[0], out id))
			{
				countries[id] = new string[] { cells[1], cells[2] };
			}
		}
	}

	/// <summary>
	/// The country's name, or an empty string for an unknown id.
	/// </summary>
	public static string GetCountryNameFromID(int id)
	{
		if (countries == null)
		{
			LoadCountries();
		}
		string[] country;
		return countries.TryGetValue(id, out country) ? country[1] : string.Empty;
	}

	/// <summary>
	/// The country's flag: the texture at Resources "Flags/" + its code when there is one, otherwise a
	/// blank texture named by the code. Kept per id, so a list of rows makes each flag once.
	/// </summary>
	public Texture GetCountryTextureFromID(int id)
	{
		Texture texture;
		if (country_textures.TryGetValue(id, out texture))
		{
			return texture;
		}
		if (countries == null)
		{
			LoadCountries();
		}
		string[] country;
		string code = countries.TryGetValue(id, out country) ? country[0] : string.Empty;
		texture = Resources.Load<Texture2D>("Flags/" + code);
		if (texture == null)
		{
			texture = new Texture2D(16, 11, TextureFormat.RGB24, false);
			texture.name = code;
		}
		country_textures[id] = texture;
		return texture;
	}

	/// <summary>
	/// Shows the Halloween rating rows in the level panel: place, name, pumpkins and points, one row
	/// per line, the player's own row in orange. Rows not from the level's cache are kept in the
	/// current level for 60 seconds.
	/// </summary>
	public void FillHalloweenRating(Rating[] rating, bool is_from_cache)
	{
		if (!is_from_cache && Main.current_level != null)
		{
			Main.current_level.halloween_rating = rating;
			Main.current_level.halloween_rating_next_time_loading = Time.time + 60f;
		}

		string pos_text = string.Empty;
		string name_text = string.Empty;
		string pumpkins_text = string.Empty;
		string points_text = string.Empty;
		foreach (Rating row in rating)
		{
			string color_start = string.Empty, color_end = "\n";
			if (player.id != 0 && player.id == row.id)
			{
				color_start = "<color=" + RatingController.orange_color + ">";
				color_end = "</color>\n";
			}
			pos_text += color_start + row.pos + color_end;
			name_text += color_start + row.name + color_end;
			pumpkins_text += color_start + row.pumpkins + color_end;
			points_text += color_start + row.points + color_end;
		}

		Menu.I.rating_halloween_pos.text = pos_text;
		Menu.I.rating_halloween_name.text = name_text;
		Menu.I.rating_halloween_pumpkins.text = pumpkins_text;
		Menu.I.rating_halloween_points.text = points_text;
		Menu.I.rating_halloween_title.SetActive(rating.Length > 0);
		Menu.I.rating_halloween_block.SetActive(rating.Length > 0);
	}

	/// <summary>
	/// Called when the settings window closes: a name the player finished typing in the nickname
	/// input (InputNickname, under Menu.Canvas_InputField) becomes the player's name. An empty name
	/// changes nothing.
	/// </summary>
	public void ChangeNickname()
	{
		InputNickname input_nickname = Menu.I.Canvas_InputField.GetComponentInChildren<InputNickname>(true);
		if (input_nickname == null || !input_nickname.is_end_edit)
		{
			return;
		}
		input_nickname.is_end_edit = false;
		string new_name = input_nickname.input.text.Trim();
		if (new_name != string.Empty)
		{
			player.name = new_name;
		}
	}
}
