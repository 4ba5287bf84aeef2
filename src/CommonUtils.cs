using UnityEngine;

/// <summary>
/// Small helpers shared by the data classes.
/// </summary>
public class CommonUtils
{
	/// <summary>
	/// The save folder of a game and language under Application.persistentDataPath, ending in a
	/// separator so a file name can be appended directly, e.g. ".../HltfMoney/100_cn/". The
	/// folder is not created here; XMLManager creates it and treats a new folder as a first game.
	/// </summary>
	public static string GetStoreFilePath(string folder, string language, string gameId)
	{
		return Application.persistentDataPath + "/" + folder + "/" + gameId + "_" + language + "/";
	}

	public static bool IsEmpty(string s)
	{
		return s == null || s.Length == 0;
	}
}
