/// <summary>
/// Declares the sub-event records a movie lists: the base holds timing values every kind shares,
/// and each subclass adds only the fields its kind needs, such as text layout, image motion, a
/// prefab with its dialogue events, or music flags. They carry data only, with no behavior.
/// </summary>
public class MovieSubEvent
{
    public float startTime;
    public float totalDuration;
    public float fadeInTime;
    public float fadeOutTime;
}

public class SetLevelPausedEvent : MovieSubEvent
{
    public bool pauseState;
}

public class MovieTextEvent : MovieSubEvent
{
    public string text;
    public bool typingText;
    public string typingSoundName;
    public float typingCharTime;
    public float textBoxWidth;
    public float textBoxHeight;
    public float textBoxPosX;
    public float textBoxPosY;
    /// <summary>
    /// Text events left without a font size or line width keep 28 and 60.
    /// </summary>
    public int fontSize = 28;
    public int charsPerLine = 60;
    public bool textInterruptSound;
}

public class MovieImageEvent : MovieSubEvent
{
    public string imageName;
    public float scale;
    public float movementSpeed;
    public float startPointX;
    public float startPointY;
    public float endPointX;
    public float endPointY;
}

public class MoviePrefabEvent : MovieSubEvent
{
    public string prefabName;
    public float startPointX;
    public float startPointY;
    public DialogueEvent[] dialogueEvents;
}

public class MovieCutsceneEvent : MovieSubEvent
{
    public CutsceneEvent cutsceneEvent;
}

public class MovieSoundClipEvent : MovieSubEvent
{
    public string soundName;
}

public class MovieMusicEvent : MovieSubEvent
{
    public string musicName;
    public bool loop;
    public bool continueAfterMovie;
}

public class MovieOverlayTextEvent : MovieSubEvent
{
    public string dLine;
    public CharacterEnum speakerChar;
    public float xPos;
    public float yPos;
    /// <summary>
    /// An overlay line keeps 0.6 here unless set.
    /// </summary>
    public float waitAfterTextTime = 0.6f;
}
