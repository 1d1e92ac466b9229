using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's texts by key, in the current language. The table ships as Resources/Translate.txt:
/// tab-separated lines, a header "KEY" followed by the language names, then one line per key with
/// its text in each language. lang_id is the language's column, saved in the secure prefs as
/// "lang". A key that the table lacks (or an empty cell) shows as the key itself.
/// </summary>
public class Translate : MonoBehaviour
{
	public static Translate I;
	public static int lang_id;
	public static List<TranslateTextMesh> global_text_meshes = new List<TranslateTextMesh>();

	string[] languages = new string[0];
	Dictionary<string, string[]> texts = new Dictionary<string, string[]>();

	void Awake()
	{
		I = this;
		LoadTable();
		lang_id = Main.GET_SecurePlayersPrefs("lang", 0);
		// A saved language that the table does not hold falls back to the first one.
		if (lang_id < 0 || lang_id >= languages.Length)
		{
			lang_id = 0;
		}
		// Text meshes that woke before this could not translate themselves.
		TranslateAll();
	}

	void LoadTable()
	{
		TextAsset table = Resources.Load<TextAsset>("Translate");
		if (table == null)
		{
			Main.DebugLogError("Translate: no table in Resources/Translate");
			return;
		}

		string[] lines = table.text.Split('\n');
		bool is_header = true;
		foreach (string raw_line in lines)
		{
			string line = raw_line.TrimEnd('\r');
			if (line == string.Empty)
			{
				continue;
			}
			string[] cells = line.Split('\t');
			string[] values = new string[cells.Length - 1];
			System.Array.Copy(cells, 1, values, 0, values.Length);
			if (is_header)
			{
				languages = values;
				is_header = false;
			}
			else
			{
				texts[cells[0]] = values;
			}
		}
	}

	public string DoTranslate(string key)
	{
		string[] row;
		if (key != null && texts.TryGetValue(key, out row) && lang_id < row.Length && row[lang_id] != string.Empty)
		{
			return row[lang_id];
		}
		return key;
	}

	/// <summary>
	/// The text with each word on its own line, for narrow labels.
	/// </summary>
	public string DoTranslateWrap(string key)
	{
		string text = DoTranslate(key);
		return text == null ? null : text.Replace(" ", "\n");
	}

	/// <summary>
	/// Steps to the next language of the table (after the last comes the first), saves it and
	/// translates again every registered text mesh.
	/// </summary>
	public void SwitchLang()
	{
		if (languages.Length == 0)
		{
			return;
		}
		lang_id = (lang_id + 1) % languages.Length;
		Main.SET_SecurePlayersPrefs("lang", lang_id);
		TranslateAll();
	}

	void TranslateAll()
	{
		global_text_meshes.RemoveAll(text_mesh => text_mesh == null);
		foreach (TranslateTextMesh text_mesh in global_text_meshes)
		{
			text_mesh.TranslateTM();
		}
	}
}
