/*
 * Holds game-wide state for the lifetime of the app. The first GameManager persists across scenes,
 * applies the startup debug options and default settings once, and loads MainMenu2D whenever
 * SaveDataManager signals a loaded save. Static methods reach the current level names, the
 * registered LevelManager, the checkpoint index, restore data, last results and debug flags
 * through the instance, so Awake must have run first. EnterLevel and ExitLevel update the level
 * fields before handing the scene change to LoadManager.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class GameManager : MonoBehaviour
{
	public static GameManager instance;
	public StartScreenManager startScreenManager;
	private string currentLevelFilename;
	private string currentLevelScriptFilename;
	private LevelManager currentLevelManager;
	private int curStartCheckpointIndex = -1;
	[Header("Debug Settings")]
	[Space(10)]
	public bool generateBlankSaveOnStartup = true;
	public bool resetAllSaves;
	public bool noCutscenesOrMovies;
	public bool debugNoDamage;
	public bool skipTutorials;
	public bool forceAllowSave;
	private LevelRestoreData currentRestoreData;
	private LevelResultsData lastLevelResults;
	private LevelData lastLevelData;
	private bool isInitialTitleStartup;

	void Awake()
	{
		if (!instance)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			// Called only for the instance that survives, so a destroyed duplicate's debug flags
			// never reset any saves.
			instance.OnStartup();
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void OnStartup()
	{
		Input.multiTouchEnabled = true;

		if (generateBlankSaveOnStartup)
		{
			Debug.Log("Create blank save");
			SaveDataManager.ResetSave(0);
		}

		if (resetAllSaves)
		{
			SaveDataManager.ResetAllSaves();
		}

		isInitialTitleStartup = true;

		// Stored settings are set to their defaults on the first launch only.
		if (GlobalGameSettings.initialSettingsSet == (int)TF.False) GlobalGameSettings.InitializeDefaultSettings();

		// The listener is never removed here, so every save-loaded signal sends the game to
		// MainMenu2D.
		SaveDataManager.onSaveFileLoaded.AddListener(LoadStartupScene);
	}

	void LoadStartupScene()
	{
		RALNONOMusicManager.StopMusic();
		LoadManager.LoadScene("MainMenu2D", new LoadParameters());
	}

	public static string GetCurrentLevelFilename()
	{
		return instance.currentLevelFilename;
	}

	public static string GetCurrentLevelScriptFilename()
	{
		return instance.currentLevelScriptFilename;
	}

	public void EnterLevel(string levelFilename)
	{
		// Uses no black-screen hold and a fade time of 0, unlike the 1.5 seconds that a default
		// LoadParameters carries.
		EnterLevel(levelFilename, new LoadParameters(false, 0f));
	}

	public static void EnterLevel(string levelFilename, LoadParameters loadParams, string scriptFilename = "", bool clearCheckpoints = true)
	{
		instance.currentLevelFilename = levelFilename;
		instance.isInitialTitleStartup = false;
		instance.currentLevelScriptFilename = scriptFilename;
		// -1 marks no start checkpoint; passing clearCheckpoints as false keeps the index set by
		// SetCurrentStartCheckpointIndex.
		if (clearCheckpoints)
		{
			instance.curStartCheckpointIndex = -1;
		}

		RALNONOMusicManager.StopMusic();
		GC.Collect();
		LoadManager.LoadScene(levelFilename, loadParams);
	}

	public static void ExitLevel()
	{
		instance.currentLevelFilename = string.Empty;
		instance.currentLevelScriptFilename = string.Empty;
		LoadManager.LoadScene("MainMenu", new LoadParameters());
	}

	public static bool IsInitialTitleStartup()
	{
		return instance.isInitialTitleStartup;
	}

	public static void OnLevelEnd(LevelResultsData results, LevelData curLevelData)
	{
		// Only a completed level clears the checkpoint index and restore data; after a failed
		// attempt both are kept, while results and level data are stored either way.
		if (results.levelCompleted)
		{
			instance.curStartCheckpointIndex = -1;
			instance.currentRestoreData = null;
		}

		SaveDataManager.OnLevelEnd(results, curLevelData);
		instance.lastLevelResults = results;
		instance.lastLevelData = curLevelData;
	}

	public static void OnItemUnlocked(RALNONOItemData unlockedItemData)
	{
	}

	public static void RegisterLevelManager(LevelManager lm)
	{
		instance.currentLevelManager = lm;
	}

	public static void DeregisterLevelManager(LevelManager lm)
	{
		// Keeps a manager from clearing a different one that has already registered, for example
		// when an old scene's manager deregisters after the new scene's manager has registered.
		if (instance.currentLevelManager == lm)
		{
			instance.currentLevelManager = null;
		}
	}

	public static LevelManager GetLevelManager()
	{
		return instance.currentLevelManager;
	}

	public static Switchboard GetSwitchboard()
	{
		// Unity's Object bool test is false for a destroyed manager as well as for a null one, so
		// these queries then fall back to null or false.
		if (instance.currentLevelManager)
		{
			return instance.currentLevelManager.switchboard;
		}
		return null;
	}

	public static bool IsLevelPaused()
	{
		if (instance.currentLevelManager)
		{
			return instance.currentLevelManager.IsPaused();
		}
		return false;
	}

	public static bool IsLevelSoftPaused()
	{
		if (instance.currentLevelManager)
		{
			return instance.currentLevelManager.IsSoftPaused();
		}
		return false;
	}

	public static int GetCurrentStartCheckpointIndex()
	{
		return instance.curStartCheckpointIndex;
	}

	public static void SetCurrentStartCheckpointIndex(int index)
	{
		instance.curStartCheckpointIndex = index;
	}

	public static bool CutscenesDisabled()
	{
		return instance.noCutscenesOrMovies;
	}

	public static bool IsDebugNoDamage()
	{
		return instance.debugNoDamage;
	}

	public static bool ShouldSkipTutorials()
	{
		return instance.skipTutorials;
	}

	public static bool ShouldForceAllowSave()
	{
		return instance.forceAllowSave;
	}

	public static LevelRestoreData GetCurrentRestoreData()
	{
		return instance.currentRestoreData;
	}

	public static void SetCurrentRestoreData(LevelRestoreData lrd)
	{
		instance.currentRestoreData = lrd;
	}

	public static LevelResultsData GetLastLevelResultsData()
	{
		return instance.lastLevelResults;
	}

	public static LevelData GetLastLevelData()
	{
		return instance.lastLevelData;
	}
}
