/*
 * Survives scene loads and each frame waits for prefs loading to finish, then removes itself. It
 * stays silent when both the file and player prefs loaded, or when both are missing on a fresh
 * start (level index 0, fewer than two app opens). Any other mix is sent once to Firebase as an
 * extra-info event.
 */
using UnityEngine;
using MonetizationTools;

public class SaveFileErrorHandler : MonoBehaviour
{
	private enum TermEnum
	{
		FILE,
		PREF,
		L
	}

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	private void Update()
	{
		if (!FileBasedPrefs.LoadFinished)
		{
			return;
		}
		if (FileBasedPrefs.FileState == FileBasedPrefs.SaveState.Loaded && FileBasedPrefs.PlayerPrefsState == FileBasedPrefs.SaveState.Loaded)
		{
			Destroy(gameObject);
		}
		else if (FileBasedPrefs.FileState == FileBasedPrefs.SaveState.NotFound && FileBasedPrefs.PlayerPrefsState == FileBasedPrefs.SaveState.NotFound && PlayerInfo.LevelIndex == 0 && HappySegment.appOpenCount < 2)
		{
			Destroy(gameObject);
		}
		else
		{
			// Returning here each frame delays the report until Firebase is initialized instead of
			// dropping it.
			if (MTSingleton<MonetizationTools.Firebase>.Instance == null || !MTSingleton<MonetizationTools.Firebase>.Instance.firebaseInitialized)
			{
				return;
			}
			HappyAnalyticEvents.Firebase_ExtraInfo("SaveFileError", TermString(TermEnum.FILE) + TermString(TermEnum.PREF) + TermString(TermEnum.L));
			Destroy(gameObject);
		}
	}

	private string TermString(TermEnum termType, string moreInfo = "")
	{
		// Builds "_" + enum name + "." + value, so the three calls join to, for example,
		// "_FILE.NotFound_PREF.Loaded_L.12".
		string result = "_" + termType + ".";
		switch (termType)
		{
		case TermEnum.FILE:
			result += FileBasedPrefs.FileState;
			break;
		case TermEnum.PREF:
			result += FileBasedPrefs.PlayerPrefsState;
			break;
		case TermEnum.L:
			result += PlayerInfo.LevelIndex;
			break;
		default:
			result += "Null";
			break;
		}
		return result;
	}
}
