/*
 * Reads and writes the game's JSON data with Json.NET. Level, movie, cutscene and quantum-call
 * data are loaded from text assets under Resources with TypeNameHandling.Objects, so the type
 * names that SerializeLevelData writes let derived types be rebuilt. Save files are plain JSON
 * with a .ccf extension in the persistent data folder. LoadSaveData reports failures through its
 * out parameter and returns a fresh SaveData instead of throwing, while the debug and layout
 * writers target Resources folders under Application.dataPath.
 */
using System.IO;
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using static SaveData;

public static class FileManager
{
	public static void SerializeLevelData(LevelData ld, string filename)
	{
		// Writes into Resources/LevelData so that LoadLevelDataFromJSON can read the same name
		// later; the .json extension added here is left off when loading, since Resources.Load
		// takes paths without extensions.
		StreamWriter writer = new StreamWriter(Application.dataPath + "/" + "Resources/LevelData/" + filename + ".json");
		JsonSerializerSettings settings = new JsonSerializerSettings();
		settings.TypeNameHandling = TypeNameHandling.Objects;
		settings.Formatting = Formatting.Indented;
		writer.Write(JsonConvert.SerializeObject(ld, settings));
		writer.Close();
	}

	public static LevelData LoadLevelDataFromJSON(string filename)
	{
		// Resources.Load returns null for a missing asset, so an unknown name throws
		// NullReferenceException here instead of returning null.
		String contents = Resources.Load<TextAsset>("LevelData/" + filename).text;

		JsonSerializerSettings settings = new JsonSerializerSettings();
		settings.TypeNameHandling = TypeNameHandling.Objects;

		return JsonConvert.DeserializeObject<LevelData>(contents, settings);
	}

	public static MovieData LoadMovieDataFromJSON(string filename)
	{
		String contents = Resources.Load<TextAsset>("MovieData/" + filename).text;

		JsonSerializerSettings settings = new JsonSerializerSettings();
		settings.TypeNameHandling = TypeNameHandling.Objects;

		return JsonConvert.DeserializeObject<MovieData>(contents, settings);
	}

	public static CutsceneEvent LoadCutsceneDataFromJSON(string filename)
	{
		String contents = Resources.Load<TextAsset>("CutsceneData/" + filename).text;
		JsonSerializerSettings settings = new JsonSerializerSettings();
		settings.TypeNameHandling = TypeNameHandling.Objects;

		return JsonConvert.DeserializeObject<CutsceneEvent>(contents, settings);
	}

	public static QuantumCallCollection LoadQuantumCallCollectionFromJSON(string filename)
	{
		String contents = Resources.Load<TextAsset>("QuantumCallData/" + filename).text;

		JsonSerializerSettings settings = new JsonSerializerSettings();
		settings.TypeNameHandling = TypeNameHandling.Objects;

		return JsonConvert.DeserializeObject<QuantumCallCollection>(contents, settings);
	}

	public static void SerializeSaveData(SaveData sd, string filename)
	{
		// Written without type names, which matches the TypeNameHandling.None used by
		// LoadSaveData.
		StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/" + filename + ".ccf");
		writer.Write(JsonConvert.SerializeObject(sd, Formatting.Indented));
		writer.Close();
	}

	public static void SerializeSaveDataDebug(SaveData sd, string filename)
	{
		StreamWriter writer = new StreamWriter(Application.dataPath + "/" + "Resources/SaveData/" + filename + ".ccf");
		writer.Write(JsonConvert.SerializeObject(sd, Formatting.Indented));
		writer.Close();
	}

	public static SaveData LoadSaveData(string filename, out FileLoadResult loadResult)
	{
		// Preset to SUCCESS and overwritten only inside a catch block, so the caller can read it
		// on every path.
		loadResult = FileLoadResult.SUCCESS;

		try
		{
			StreamReader reader = new StreamReader(Application.persistentDataPath + "/" + filename + ".ccf");
			String contents = reader.ReadToEnd();
			reader.Close();

			JsonSerializerSettings settings = new JsonSerializerSettings();
			settings.TypeNameHandling = TypeNameHandling.None;
			return JsonConvert.DeserializeObject<SaveData>(contents, settings);
		}
		catch (JsonException)
		{
			Debug.Log("JSON Deserialization Exception while loading save " + filename + "!");
			loadResult = FileLoadResult.FILE_INVALID;
			// Each failure returns a new SaveData instead of null, so callers always get an object
			// and must check loadResult to tell the cases apart.
			return new SaveData();
		}
		catch(FileNotFoundException)
		{
			Debug.Log("File Not Found Exception while loading save " + filename + "!");
			loadResult = FileLoadResult.FILE_NOT_FOUND;
			return new SaveData();
		}
		catch
		{
			// Any other error, such as a DirectoryNotFoundException for a missing folder, ends
			// here as OTHER_EXCEPTION.
			Debug.Log("Unspecified Exception while loading save " + filename + "!");
			loadResult = FileLoadResult.OTHER_EXCEPTION;
			return new SaveData();
		}
	}

	public static SaveData LoadSaveDataDebug(string filename)
	{
		// Reads from the same Resources/SaveData folder that SerializeSaveDataDebug writes to, and
		// lets any exception propagate.
		StreamReader reader = new StreamReader(Application.dataPath + "/" + "Resources/SaveData/" + filename + ".ccf");
		String contents = reader.ReadToEnd();
		reader.Close();

		JsonSerializerSettings settings = new JsonSerializerSettings();
		settings.TypeNameHandling = TypeNameHandling.None;

		return JsonConvert.DeserializeObject<SaveData>(contents, settings);
	}

	public static void SaveLevelLayout(Dictionary<string, string> levelLayout, string filename)
	{
		// Both overloads write to the same path, so saving a dictionary and then a list under one
		// name overwrites the earlier file.
		StreamWriter writer = new StreamWriter(Application.dataPath + "/" + "Resources/LevelData/" + filename + ".ccf");
		writer.Write(JsonConvert.SerializeObject(levelLayout, Formatting.Indented));
		writer.Close();
	}

	public static void SaveLevelLayout(List<CircuitSlotData> levelLayout, string filename)
	{
		StreamWriter writer = new StreamWriter(Application.dataPath + "/" + "Resources/LevelData/" + filename + ".ccf");
		writer.Write(JsonConvert.SerializeObject(levelLayout, Formatting.Indented));
		writer.Close();
	}
}
