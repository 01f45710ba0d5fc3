/*
 * Builds the objects that persist from the first scene in one fixed sequence, then calls
 * Make.Wake. It starts with the camera and its singleton components, followed by the game manager,
 * the load screen canvas, and the time, lerp and touch helpers. The music, sound and sprite
 * managers get lookup tables with one entry for each name in the Names lists. The movie manager,
 * cutscene objects, progress, inventory, item interactions and office close-up view come next.
 * Objects that other setup lambdas capture are created before those lambdas run.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The first scene: the persistent objects, in the order their Awake calls need (SaveDataManager last,
/// since its load opens the menu).
/// </summary>
public static class FirstScene
{
    public static void Build()
    {
        GameObject cam = Make.Root("Main Camera", 0f, 0f, "MainCamera");
        // At z -10 the camera sits in front of content at z 0.
        cam.transform.position = new Vector3(0f, 0f, -10f);
        Make.Add<Camera>(cam);
        Make.Add<MainCameraSingleton>(cam);
        Make.Add<ForceCameraRatiosSingleton>(cam);
        Make.Add<LetterboxCameraSingleton>(cam);
        Make.Add<RALNONOCursorManager>(cam, c =>
        {
            // The cursor textures are new 32×32 textures that carry only names.
            c.normalTex = new Texture2D(32, 32) { name = "CursorNormal" };
            c.highlightTex = new Texture2D(32, 32) { name = "CursorHighlight" };
        });

        // The debug settings as a shipped build has them: all off.
        Make.Add<GameManager>(Make.Root("GameManager"), g => g.generateBlankSaveOnStartup = false);

        GameObject load = Make.Root("LoadManager");
        // Order 100 is the highest canvas order set here (cutscene 20, movie 50), so the load
        // black screen covers everything.
        Make.Add<Canvas>(load, c => c.sortingOrder = 100);
        Image loadBlack = Make.Image(load, "LoadBlackScreen", 0f, 0f, 20f, 12f, new Color(0f, 0f, 0f, 0f));
        // Inactive and transparent until LoadManager uses it.
        loadBlack.gameObject.SetActive(false);
        Make.Add<LoadManager>(load, l => Make.Set(l, "blackScreen", loadBlack));

        Make.Add<RALNONOTime>(Make.Root("RALNONOTime"));
        Make.Add<RALNONOLerpTools>(Make.Root("RALNONOLerpTools"));
        Make.Add<RALNONOTouchProxy>(Make.Root("RALNONOTouchProxy"), p =>
        {
            // tapMaxDistance is set by its string name.
            Make.Set(p, "tapMaxDistance", 0.25f);
        });

        GameObject music = Make.Root("RALNONOMusicManager");
        Make.Add<AudioSource>(music);
        Make.Add<RALNONOMusicManager>(music, m =>
        {
            // One pair for each track name, each with a 120-long clip; a repeated name would yield
            // a repeated entry.
            foreach (string track in Names.MusicTracks)
            {
                m.musicTracks.Add(new RALNONOMusicManager.MusicTrackPair { name = track, clip = Make.Clip(track, 120f) });
            }
        });

        Make.Add<SoundClipManager>(Make.Root("SoundClipManager"), s =>
        {
            // Each character gets a clip named "Voice_" plus the character, 0.1 long.
            s.characterSoundClips = Names.Characters.Select(c => new SoundClipManager.CharacterSoundClipPair { character = c, clip = Make.Clip("Voice_" + c, 0.1f) }).ToArray();
            s.miscellaneousSoundClips = Names.SoundClips.Select(n => new SoundClipManager.StringSoundClipPair { name = n, clip = Make.Clip(n) }).ToArray();
        });

        Make.Add<SpriteManager>(Make.Root("SpriteManager"), s =>
        {
            // One rig object is shared as the prefab for every character.
            GameObject rig = Prefabs.PortraitRig();
            s.characterPortraits = Names.Characters.Select(c => new SpriteManager.CharacterPortraitPair { character = c, sprite = Make.Sprite("Portrait_" + c) }).ToArray();
            // The character's index picks its colour: i=0 gives white, i=6 gives (0.5, 0.5, 1),
            // i=12 gives blue; Color.Lerp clamps t, so index 13 onward stays blue.
            s.characterColors = Names.Characters.Select((c, i) => new SpriteManager.CharacterColorPair { character = c, color = Color.Lerp(Color.white, Color.blue, i / 12f) }).ToArray();
            s.portraitRigs = Names.Characters.Select(c => new SpriteManager.GameObjectCharacterPair { ce = c, prefab = rig }).ToArray();
            s.sprites = Names.Photographs.Select(n => new SpriteManager.StringSpritePair { name = n, sprite = Make.Sprite(n) }).ToArray();
            s.characterMaterials = Names.Characters.Select(c => new SpriteManager.CharacterMaterialPair { character = c, material = new Material { name = "Material_" + c } }).ToArray();
        });

        // The movie manager is built before the cutscene objects.
        BuildMovieManager();
        Make.Add<MovieMusicManager>(Make.Root("MovieMusicManager"));
        CutsceneObjects.Build();
        Make.Add<ProgressManager>(Make.Root("ProgressManager"));
        Make.Add<RALNONOPersistentInventory>(Make.Root("RALNONOPersistentInventory"));
        Make.Add<RALNONOItemInteractions>(Make.Root("RALNONOItemInteractions"), i => Make.Set(i, "itemInteractions", OfficeItems.Interactions()));
        OfficeItems.BuildCloseupView();
        Make.Add<SaveDataManager>(Make.Root("SaveDataManager"));
        // Wake follows the last Add, once every object above exists.
        Make.Wake();
    }

    static void BuildMovieManager()
    {
        GameObject root = Make.Root("MovieManager");
        // Order 50 places movies above cutscenes (20) and below the load screen (100).
        Make.Add<Canvas>(root, c => c.sortingOrder = 50);
        Image black = Make.Image(root, "MovieBlackScreen", 0f, 0f, 20f, 12f, new Color(0f, 0f, 0f, 0f));
        black.raycastTarget = false;
        // The skip prompt sits at the lower right and starts at alpha 0, faded in and out with
        // tapToSkipTextFadeTime.
        Text skip = Make.Add<Text>(Make.UI(root, "TapToSkipText", 6f, -4.5f, 4f, 0.6f), t =>
        {
            t.text = "Tap again to skip";
            t.color = new Color(1f, 1f, 1f, 0f);
            t.raycastTarget = false;
        });
        Make.Add<MovieManager>(root, m =>
        {
            m.movieTextObjPrefab = Prefabs.MovieText();
            m.movieImageObjPrefab = Prefabs.MovieImage();
            m.blackScreen = black;
            m.tapToSkipText = skip;
            m.blackScreenFadeTime = 0.5f;
            m.tapToSkipTextFadeTime = 0.25f;
            m.tapToSkipTextWaitTime = 1.5f;
            // Movie sprites are looked up by name, one entry for each name in Names.MovieSprites.
            m.movieSprites = Names.MovieSprites.Select(n => new MovieManager.SpriteStringPair { name = n, spr = Make.Sprite(n) }).ToArray();
            m.moviePrefabs = MoviePrefabs.All();
        });
    }
}
