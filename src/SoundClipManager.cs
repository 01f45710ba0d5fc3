/*
 * Persistent singleton that turns the inspector's character and name clip arrays into dictionaries
 * on Awake and serves clips by key through static lookups. The first instance keeps itself across
 * scene loads, and later copies are destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundClipManager : MonoBehaviour
{
    public static SoundClipManager instance;

    [System.Serializable]
    public struct CharacterSoundClipPair
    {
        public CharacterEnum character;
        public AudioClip clip;
    }
    public CharacterSoundClipPair[] characterSoundClips;
    Dictionary<CharacterEnum, AudioClip> characterSoundClipDict;

    [System.Serializable]
    public struct StringSoundClipPair
    {
        public string name;
        public AudioClip clip;
    }
    public StringSoundClipPair[] miscellaneousSoundClips;
    Dictionary<string, AudioClip> miscSoundClipDict;

    void Awake()
    {
        if (!instance)
        {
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
        characterSoundClipDict = new Dictionary<CharacterEnum, AudioClip>();
        foreach (CharacterSoundClipPair pair in characterSoundClips)
        {
            // Dictionary.Add throws ArgumentException on a repeated key, so each character may
            // appear only once in the array.
            characterSoundClipDict.Add(pair.character, pair.clip);
        }

        miscSoundClipDict = new Dictionary<string, AudioClip>();
        foreach (StringSoundClipPair pair in miscellaneousSoundClips)
        {
            miscSoundClipDict.Add(pair.name, pair.clip);
        }
    }

    public static AudioClip GetCharacterSoundClip(CharacterEnum ce)
    {
        // The key must be listed: an unlisted character, or an unlisted name in GetSoundClip,
        // throws KeyNotFoundException rather than returning null.
        return instance.characterSoundClipDict[ce];
    }

    public static AudioClip GetSoundClip(string name)
    {
        return instance.miscSoundClipDict[name];
    }

}
