using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public class DialogueLine
{
    [JsonConverter(typeof(StringEnumConverter))]
    public CharacterEnum speakerChar;
    [JsonConverter(typeof(StringEnumConverter))]
    public LeftRight speakerSide;
    public string lineStr;
    [JsonConverter(typeof(StringEnumConverter))]
    public Emotion emotion;
    public float outfit;
    public bool startSilhouette;
    public bool lookAtPlayer;
    public bool animateFace;
    /// <summary>
    /// Seconds per character; any value below -100, as this default is, means unset and uses the
    /// dialogue manager's default char time.
    /// </summary>
    public float textCharTime = -1000f;
    /// <summary>
    /// An interrupted line does not wait for a tap and shows no tap-to-continue icon.
    /// </summary>
    public bool isInterrupted;
    public bool noSilentChars;
    public bool setTextBoxColor;
}
