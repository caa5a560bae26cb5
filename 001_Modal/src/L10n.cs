using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Localised text. The keys are the Japanese source text; the texts of the other languages ship as
/// Resources "L10n/&lt;Lang&gt;", and a key with no text for the current language is shown as it is.
/// </summary>
public class L10n : ScriptableObject
{
	[System.Serializable]
	public class Entry
	{
		public string key;
		public string text;
	}

	public List<Entry> texts = new List<Entry>();

	private static string loadedLang;
	private static Dictionary<string, string> table = new Dictionary<string, string>();

	public static string Get(string key)
	{
		string lang = Util.L10nLangCode().ToString();
		if (lang != loadedLang) {
			loadedLang = lang;
			table.Clear();
			L10n asset = Resources.Load<L10n>("L10n/" + lang);
			if (asset != null) {
				foreach (Entry entry in asset.texts) {
					table[entry.key] = entry.text;
				}
			}
		}
		string text;
		return table.TryGetValue(key, out text) ? text : key;
	}

	/// <summary>
	/// The text of the key with the arguments filled in as string.Format does.
	/// </summary>
	public static string Format(string key, params object[] args)
	{
		return string.Format(Get(key), args);
	}
}
