using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level scene "MainLevel2D": the LevelManager object (tag LevelManager) with its black screen, damage
/// clock, speed and pause buttons, and the small objects its Start reads (quick select, quantum call
/// manager, arcade display, tutorial list); the orders (LevelOrders) and the board (LevelBoard). Also
/// registers the scenes a level ends in (LevelEndScenes) and the level's prefabs.
/// </summary>
public static class MainLevel2D
{
    public static void Register()
    {
        Engine.RegisterScene("MainLevel2D", Build);
        LevelEndScenes.Register();
        LevelBoard.RegisterPrefabs();
        LevelGadgets.RegisterPrefabs();
    }

    static void Build()
    {
        // First root: the wires' and buttons' Awake look the LevelManager up by tag.
        GameObject level = Make.Root("LevelManager", 0f, 0f, "LevelManager");
        OrderDisplayManager display = LevelOrders.Build(out DotSpawner dotSpawner);
        Switchboard board = LevelBoard.Build(out List<Wire> wires);

        Image black = Make.Image(level, "LevelBlackScreen", 0f, 0f, 20f, 12f, new Color(0f, 0f, 0f, 0f));
        black.raycastTarget = false;
        // The clock sits where LevelManager spawns the clock effects; the hand's sprite is off its pivot, so
        // a tick moves it.
        GameObject clock = Make.SpriteObj(level, "DamageClock", 7.89f, -4.28f, "DamageClock").gameObject;
        GameObject hand = Make.Child(clock, "MinuteHand");
        Make.SpriteObj(hand, "MinuteHandSprite", 0f, 0.4f, "MinuteHand");

        // Hooks LevelManager's Start reads, each filled in by the part that uses it: the quick select dial
        // (its slots), the quantum call manager, the arcade score, and the tutorial list (tutorialData below).
        InventoryRotaryView quickSelect = LevelGadgets.QuickSelect(level);
        QuantumCallManager quantum = Make.Add<QuantumCallManager>(Make.Child(level, "QuantumCallManager"), q =>
        {
            Make.Set(q, "characterSlotDisplay", display);
            Make.Set(q, "dotSpawner", dotSpawner);
            // The callers' teasers show beside their rows (SlotPair1 and SlotPair2), in overlay units.
            Make.Set(q, "topPreviewLocation", new Vector2(0f, 330f));
            Make.Set(q, "bottomPreviewLocation", new Vector2(0f, 130f));
        });
        GameObject arcade = Make.Child(level, "ArcadeModeDisplay", 0f, 4.5f);
        ArcadeModeDisplay arcadeDisplay = Make.Add<ArcadeModeDisplay>(arcade, a => Make.Set(a, "scoreText", Make.Tmp(arcade, "ScoreText", 0f, 0f, "Score: ")));
        arcade.SetActive(false);

        SpeedButton speed = Make.Add<SpeedButton>(Touchable(level, "SpeedButton", 5f, -4.2f, 1.2f), s =>
        {
            s.leftSpr = Make.Sprite("SpeedButton");
            s.rightSpr = Make.Sprite("SpeedButtonHeld");
            Make.Set(s, "quantumCallManager", quantum);
        });
        Make.Add<PauseButton>(Touchable(level, "PauseButton", -8.3f, 4.4f, 0.8f));

        LevelManager manager = Make.Add<LevelManager>(level, lm =>
        {
            lm.blackScreenImg = black;
            lm.dotSpawner = dotSpawner;
            lm.minuteHand = hand;
            lm.damageClock = clock;
            lm.speedButton = speed;
            lm.switchboard = board;
            lm.clockEffect = LevelBoard.Effect("ClockEffect");
            lm.clockEffectHand = LevelBoard.Effect("ClockEffectHand");
            Make.Set(lm, "quantumCallManager", quantum);
            Make.Set(lm, "quickSelect", quickSelect);
            Make.Set(lm, "arcadeModeDisplay", arcadeDisplay);
            Make.Set(lm, "tutorialData", LevelTutorials.Build(level, lm, board, speed, display));
            Make.Set(lm, "allWires", wires);
        });

        // A pause dims the board under an overlay that takes no touches (a tutorial's pause waits for taps);
        // its resume button ends the pause button's pause, which stops listening while paused.
        GameObject overlay = Make.SpriteObj(level, "PauseOverlay", 0f, 0f, "PauseOverlay", 20f, 12f).gameObject;
        overlay.transform.position = new Vector3(0f, 0f, -5f);
        overlay.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0.4f);
        MainMenu2D.OfficeButton(overlay, "ResumeButton", -8.3f, 4.4f, "Resume").onTapEvent.AddListener(manager.TogglePause);
        overlay.SetActive(false);
        manager.onLevelPaused.AddListener(() => overlay.SetActive(true));
        manager.onLevelUnpaused.AddListener(() => overlay.SetActive(false));

        // Found by name by the power outage, which sets the light's animator flickering; a pause holds it.
        GameObject room = Make.Root("RoomLightController");
        GameObject roomLight = Make.Child(room, "RoomLight");
        Make.Add<Animator>(roomLight);
        Make.Add<RALNONOAnimPauser>(roomLight);
        Make.Add<RALNONOLightController>(room, c => Make.Set(c, "lights", new List<Light> { Make.Add<Light>(roomLight) }));
        Make.Root("LowerLip", 0f, -4.6f);
        Make.Wake();
    }

    /// <summary>A console button: a sprite and a square collider.</summary>
    static GameObject Touchable(GameObject parent, string name, float x, float y, float size)
    {
        GameObject go = Make.SpriteObj(parent, name, x, y, name).gameObject;
        Make.Box(go, size, size);
        return go;
    }
}
