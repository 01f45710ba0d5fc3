/*
 * Persistent singleton that builds lookup dictionaries from five inspector arrays when it first
 * wakes. The arrays hold portraits, colors, portrait rig prefabs, named sprites and materials. It
 * then answers static queries by character or by name. The first instance survives scene loads and
 * any later copy destroys itself, so the statics always read the first instance's tables.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteManager : MonoBehaviour
{
    public static SpriteManager instance;

    [System.Serializable]
    public struct CharacterPortraitPair
    {
        public CharacterEnum character;
        public Sprite sprite;
    }
    public CharacterPortraitPair[] characterPortraits;
    Dictionary<CharacterEnum, Sprite> characterPortraitDict;

    [System.Serializable]
    public struct CharacterColorPair
    {
        public CharacterEnum character;
        public Color color;
    }
    public CharacterColorPair[] characterColors;
    Dictionary<CharacterEnum, Color> characterColorDict;


    /// <summary>
    /// Unlike the other pairs this is a class, and it puts the prefab before the character; Startup
    /// maps ce to prefab.
    /// </summary>
    [System.Serializable]
    public class GameObjectCharacterPair
    {
        public GameObject prefab;
        public CharacterEnum ce;
    }
    public GameObjectCharacterPair[] portraitRigs;
    Dictionary<CharacterEnum, GameObject> portraitRigDict;

    [System.Serializable]
    public struct StringSpritePair
    {
        public string name;
        public Sprite sprite;
    }
    public StringSpritePair[] sprites;
    Dictionary<string, Sprite> spriteDict;


    [System.Serializable]
    public struct CharacterMaterialPair
    {
        public CharacterEnum character;
        public Material material;
    }
    public CharacterMaterialPair[] characterMaterials;
    Dictionary<CharacterEnum, Material> materialDict; 

    void Awake()
    {
        if (!instance)
        {
            // The tables are filled in Awake, so lookups made from other objects' Start methods
            // find them ready.
            instance = this;
            DontDestroyOnLoad(gameObject);

            instance.Startup();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Startup()
    {
        characterPortraitDict = new Dictionary<CharacterEnum, Sprite>();
        // Each array needs unique keys, since a repeated character or name makes Dictionary.Add
        // throw and stops Startup before the later tables are built.
        foreach (CharacterPortraitPair pair in characterPortraits)
        {
            characterPortraitDict.Add(pair.character, pair.sprite);
        }

        spriteDict = new Dictionary<string, Sprite>();
        foreach (StringSpritePair pair in sprites)
        {
            spriteDict.Add(pair.name, pair.sprite);
        }

        characterColorDict = new Dictionary<CharacterEnum, Color>();
        foreach (CharacterColorPair pair in characterColors)
        {
            characterColorDict.Add(pair.character, pair.color);
        }

        portraitRigDict = new Dictionary<CharacterEnum, GameObject>();
        foreach (GameObjectCharacterPair pair in portraitRigs)
        {
            portraitRigDict.Add(pair.ce, pair.prefab);
        }

        materialDict = new Dictionary<CharacterEnum, Material>();
        foreach (CharacterMaterialPair pair in characterMaterials)
        {
            materialDict.Add(pair.character, pair.material);
        }
    }

    public static Sprite GetCharacterPortrait(CharacterEnum ce)
    {
        // Throws KeyNotFoundException for a character with no entry, and each getter below does
        // the same for its own table.
        return instance.characterPortraitDict[ce];
    }

    public static Color GetCharacterColor(CharacterEnum ce)
    {
        return instance.characterColorDict[ce];
    }

    public static GameObject GetPortraitRigPrefab(CharacterEnum ce)
    {
        return instance.portraitRigDict[ce];
    }

    /// <summary>
    /// Reads the general name-keyed sprite table, so any sprite listed in sprites can be fetched
    /// here by its name.
    /// </summary>
    public static Sprite GetPhotograph(string s)
    {
        return instance.spriteDict[s];
    }

    public static Material GetCharacterMaterial(CharacterEnum ce)
    {
        return instance.materialDict[ce];
    }

}
