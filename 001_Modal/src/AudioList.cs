using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sound list AudioController loads from Resources "AudioXLS/AudioList": one sheet per kind
/// ("bgm", "se", "voice"), each entry a sound name, its clip path and its asset bundle version (0
/// for a clip under Resources).
/// </summary>
public class AudioList : ScriptableObject
{
	public List<Sheet> sheets = new List<Sheet>();

	[System.Serializable]
	public class Sheet
	{
		public string name;
		public List<Param> list = new List<Param>();
	}

	[System.Serializable]
	public class Param
	{
		public string name;
		public string path;
		public int version;
	}
}
