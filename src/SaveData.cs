using System;
using System.Collections.Generic;
using UnityEngine.Events;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public class SaveData
{
    /// <summary>
    /// A fresh save is marked empty; the flag is set to true here again after the field
    /// initializer.
    /// </summary>
    public bool isEmpty = true;
    public DateTime timeSaved;

    public int totalCallsConnected; //num of times andy has talked on phone
    public int totalCallsFailed; //num of times andy was caught
    public int bestCallStreak; //the max number of calls without getting caught in between 

    public Dictionary<LevelID, LevelProgressData> levelProgress = new Dictionary<LevelID, LevelProgressData>();
    
    public Dictionary<PuzzleID, PuzzleState> puzzleStates = new Dictionary<PuzzleID, PuzzleState>();

    public Dictionary<CharacterEnum, int> quantumCallChoices = new Dictionary<CharacterEnum, int>(); // keeps track of what dialogue choices the player has made while on the quantum computer

    public Dictionary<String, bool> moviesPlayed = new Dictionary<String, bool>(); // keeps track of what titles have been played so it can be set as eligible for playback in the archives

    public OfficeID curOffice;

    public Dictionary<string, string> inventoryItems = new Dictionary<string, string>();

    /// <summary>
    /// Static and shared by all saves; it is never serialized per save.
    /// </summary>
    public static Dictionary<OfficeID, string> officeTitles = new Dictionary<OfficeID, string>
    {
        { OfficeID.NONE, "New Game" },
        { OfficeID.W1, "Le Roy, Iowa" },
        { OfficeID.W2, "The White House" },
        { OfficeID.W3, "The U.S.S. Orca" },
        { OfficeID.W4_1, "???" },
        { OfficeID.W4_2, "The Friendly President B&B" },
        { OfficeID.W5, "Siberian Sewer" }
    };

    /// <summary>
    /// Builds the default contents for a new game; the levels, puzzles and counters listed here are
    /// the only keys a fresh save has, and code that indexes these dictionaries depends on them.
    /// </summary>
    public SaveData()
    {
        isEmpty             = true;

        // Set up the level progress but set appropriate widows unlocked
        levelProgress.Add(LevelID.W1_1, new LevelProgressData(true, false)); // this one is set "unlocked" by default
        levelProgress.Add(LevelID.W2_1, new LevelProgressData(true, false)); // this one is set "unlocked" by default
        levelProgress.Add(LevelID.W2_2, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W2_3, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W2_4, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W2_B1, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W2_B2, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W2_S, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W2_E, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W3_1, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W3_2, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W3_3, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W3_4, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W3_B1, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W3_B2, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W3_S, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W3_E, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W4_1, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W4_2, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W4_3, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W4_4, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W4_B1, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W4_B2, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W4_S, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W4_E, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W5_1, new LevelProgressData(false, false));
        levelProgress.Add(LevelID.W5_2, new LevelProgressData(false, false));

        // Set up puzzle cleared states
        puzzleStates.Add(PuzzleID.P2_1, PuzzleState.SOLVED); // Door access panel
        puzzleStates.Add(PuzzleID.P3_1, PuzzleState.NOT_YET); // Quantum computer
        puzzleStates.Add(PuzzleID.P4_1, PuzzleState.NOT_YET); // Encryption Generator
        
        curOffice           = OfficeID.NONE;
        // This replaces the dictionary made by the field initializer; the entry is added after it,
        // so it survives.
        moviesPlayed        = new Dictionary<string, bool>();

        // Every listed character starts at choice 0; Dictionary.Add throws if a key is added
        // twice.
        quantumCallChoices.Add(CharacterEnum.JFK, 0);
        quantumCallChoices.Add(CharacterEnum.LBJ, 0);
        quantumCallChoices.Add(CharacterEnum.BOBBY, 0);
        quantumCallChoices.Add(CharacterEnum.NIXON, 0);
        quantumCallChoices.Add(CharacterEnum.LINCOLN, 0);
        quantumCallChoices.Add(CharacterEnum.REAGAN, 0);

        moviesPlayed.Add("OpeningTitlesMovieData", false);
        inventoryItems      = new Dictionary<string, string>();

        totalCallsConnected = 0;
        totalCallsFailed = 0;
        bestCallStreak = 0;
    }
}
