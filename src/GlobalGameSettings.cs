/*
 * Stores player settings in PlayerPrefs through static properties, so each read and write goes
 * straight to a PlayerPrefs key. The float setters ignore values outside their min and max
 * constants. InitializeDefaultSettings writes every default and then sets the InitialSettingsSet
 * flag that GameManager checks at startup.
 */
using System.ComponentModel;
using UnityEngine;

public static class GlobalGameSettings
{
	/// <summary>
	/// A plain static field that is not stored in PlayerPrefs, so it starts as false on each
	/// launch.
	/// </summary>
	public static bool useSelectionIndicators;
	//Initial settings
	[DefaultValue(0)]
	public static int initialSettingsSet
	{
		// PlayerPrefs.GetInt returns 0 for a key that has never been written, so a fresh install
		// reads 0 here.
		get { return PlayerPrefs.GetInt("InitialSettingsSet"); }
		set { PlayerPrefs.SetInt("InitialSettingsSet", value); }
	}

	public static int mostRecentSaveSlot
	{
		get { return PlayerPrefs.GetInt("MostRecentSaveSlot"); }
		set { PlayerPrefs.SetInt("MostRecentSaveSlot", value); }
	}

	public static int noDamageMode
	{
		get { return PlayerPrefs.GetInt("NoDamageMode"); }
		set { PlayerPrefs.SetInt("NoDamageMode", value); }
	}

	public const float maxTextSpeedMultiplier = 3.05f;
	public const float minTextSpeedMultipler = 0.05f;
	public static float textSpeedMultiplier
	{
		get { return PlayerPrefs.GetFloat("TextSpeedMultiplier"); }
		set
		{
			// Out-of-range values are dropped without error and the stored value is kept: 3.0 and
			// 0.05 are saved, while 3.1 and 0.0 are ignored.
			if(value <= maxTextSpeedMultiplier && value >= minTextSpeedMultipler)
			{
				PlayerPrefs.SetFloat("TextSpeedMultiplier", value);
			}
		}
	}

	public const float maxSFXVolumeMult = 1.05f;
	public const float minSFXVolumeMult = -0.05f;
	public static float musicVolumeMultiplier
	{
		get { return PlayerPrefs.GetFloat("MusicVolumeMultiplier"); }
		set
		{
			// Accepts -0.05 through 1.05, so 1.0 is saved and 1.1 is ignored.
			if(value <= maxSFXVolumeMult && value >= minSFXVolumeMult)
			{
				PlayerPrefs.SetFloat("MusicVolumeMultiplier", value);
			}
		}
	}

	public const float maxMusicVolumeMult = 1.05f;
	public const float minMusicVolumeMult = -0.05f;
	public static float soundEffectVolumeMultiplier
	{
		get { return PlayerPrefs.GetFloat("SoundEffectVolumeMultiplier"); }
		set
		{
			if(value <= maxMusicVolumeMult && value >= minMusicVolumeMult)
			{
				PlayerPrefs.SetFloat("SoundEffectVolumeMultiplier", value);
			}
		}
	}

	public const float maxGameSpeedMult = 2.05f;
	public const float minGameSpeedMult = 0.05f;
	public static float gameSpeedMultiplier
	{
		get { return PlayerPrefs.GetFloat("GameSpeedMultiplier"); }
		set
		{
			if(value <= maxGameSpeedMult && value >= minGameSpeedMult)
			{
				PlayerPrefs.SetFloat("GameSpeedMultiplier", value);
			}
		}
	}

	private static float initialTextSpeedMultiplier = 1f;
	private static float initialMusicVolumeMultiplier = 1f;
	private static float initialSoundEffectVolumeMultiplier = 0.8f;
	private static float initialGameSpeedMultiplier = 1f;
	private static int initialNoDamageMode = (int)TF.False;
	private static int initialMostRecentSaveSlot = 0;

	public static void InitializeDefaultSettings()
	{
		textSpeedMultiplier = initialTextSpeedMultiplier;
		musicVolumeMultiplier = initialMusicVolumeMultiplier;
		soundEffectVolumeMultiplier = initialSoundEffectVolumeMultiplier;
		gameSpeedMultiplier = initialGameSpeedMultiplier;
		noDamageMode = initialNoDamageMode;
		mostRecentSaveSlot = initialMostRecentSaveSlot;
		// Written last, so the flag is set only after every default above has been stored.
		initialSettingsSet = (int)TF.True;
	}
}
