using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using TMPro;

/// <summary>
/// Typewriter text box on a TextMeshProUGUI. WriteText shows one character per char time (divided
/// by the text speed setting) and plays the voice clip through SoundEffectPlayer on the spoken
/// characters. Each write or clear takes over from a write still typing, which then stops.
/// </summary>
public class RALNONOTextBox : MonoBehaviour
{
    private TextMeshProUGUI tmp;

    private bool randomizePitch = false;
    private float charTime = 0.05f;
    private AudioClip voiceClip;
    private float minPitch = 1f;
    private float maxPitch = 1f;
    /// <summary>
    /// When set, each voice clip cuts off the earlier plays of the same clip that are still
    /// sounding.
    /// </summary>
    public bool interruptSound = false;
    /// <summary>
    /// 0 or less leaves the lines as they are.
    /// </summary>
    private int charsPerLine = 0;

    /// <summary>
    /// Invoked each time a voice clip plays.
    /// </summary>
    public UnityEvent onPlayVoiceClip = new UnityEvent();

    private int writeCount = 0;
    private bool audReady = false;

    void Awake()
    {
        tmp = GetComponentInChildren<TextMeshProUGUI>();
    }

    void Start()
    {
        audReady = true;
    }

    /// <summary>
    /// True once the box has started; its voice settings are set after that.
    /// </summary>
    public bool IsAudReady()
    {
        return audReady;
    }

    /// <summary>
    /// With randomizePitch each voice clip plays at a random pitch between minPitch and maxPitch;
    /// without it, at pitch 1.
    /// </summary>
    public void ConfigureTextBox(bool randomizePitch, float charTime, AudioClip voiceClip, bool interruptSound, float minPitch, float maxPitch)
    {
        this.randomizePitch = randomizePitch;
        this.charTime = charTime;
        this.voiceClip = voiceClip;
        this.interruptSound = interruptSound;
        this.minPitch = minPitch;
        this.maxPitch = maxPitch;
    }

    public void SetCharTime(float cTime)
    {
        charTime = cTime;
    }

    public void SetAudioClip(AudioClip clip)
    {
        voiceClip = clip;
    }

    /// <summary>
    /// Local position of the box; its z is kept.
    /// </summary>
    public void SetPosition(Vector2 pos)
    {
        transform.localPosition = new Vector3(pos.x, pos.y, transform.localPosition.z);
    }

    public void SetFontSize(float size)
    {
        tmp.fontSize = size;
    }

    /// <summary>
    /// Text written after this is wrapped at spaces so no line is longer than n characters (a
    /// longer single word keeps its own line).
    /// </summary>
    public void SetCharsPerLine(int n)
    {
        charsPerLine = n;
    }

    /// <summary>
    /// Sets the text's red, green and blue; its alpha is kept.
    /// </summary>
    public void SetTextColor(Color c)
    {
        tmp.color = new Color(c.r, c.g, c.b, tmp.color.a);
    }

    /// <summary>
    /// Shows the whole text at once.
    /// </summary>
    public void SetText(string text)
    {
        writeCount++;
        tmp.text = WrapToCharsPerLine(text);
    }

    public void ClearText()
    {
        writeCount++;
        tmp.text = string.Empty;
    }

    /// <summary>
    /// Types the text out. The voice clip plays on letters and digits, or on every character with
    /// ignoreSilentChars, at most once a frame. With skippable, a new tap or key press after the
    /// first frame shows the rest of the text at once.
    /// </summary>
    public IEnumerator WriteText(string text, bool skippable = false, bool ignoreSilentChars = false)
    {
        int thisWrite = ++writeCount;
        string fullText = WrapToCharsPerLine(text);
        float interval = charTime / GlobalGameSettings.textSpeedMultiplier;

        // Starting one interval in makes the first character show at once; an interval of 0 or
        // less shows everything in the first frame.
        float timer = interval;
        int shown = 0;
        while (true)
        {
            bool spoke = false;
            while (shown < fullText.Length && timer >= interval)
            {
                if (ignoreSilentChars || char.IsLetterOrDigit(fullText[shown]))
                {
                    spoke = true;
                }
                shown++;
                timer -= interval;
            }
            tmp.text = fullText.Substring(0, shown);
            if (spoke)
            {
                PlayVoiceClip();
            }

            if (shown >= fullText.Length)
            {
                break;
            }

            yield return null;
            if (writeCount != thisWrite)
            {
                yield break;
            }

            if (skippable && TapOrKeyPressed())
            {
                tmp.text = fullText;
                // The tap that skipped is over by the next frame, so it cannot also answer a wait
                // for input that follows.
                yield return null;
                yield break;
            }

            timer += Time.deltaTime;
        }
    }

    /// <summary>
    /// Moves the text's alpha from "from" to "to" over time.
    /// </summary>
    public IEnumerator FadeText(float time, float from, float to)
    {
        for (float elapsed = 0f; elapsed < time; elapsed += Time.deltaTime)
        {
            SetAlpha(Mathf.Lerp(from, to, elapsed / time));
            yield return null;
        }
        SetAlpha(to);
    }

    private void SetAlpha(float a)
    {
        Color c = tmp.color;
        tmp.color = new Color(c.r, c.g, c.b, a);
    }

    private void PlayVoiceClip()
    {
        if (voiceClip == null)
        {
            return;
        }

        if (randomizePitch)
        {
            SoundEffectPlayer.PlaySound(voiceClip, 1f, interruptSound, minPitch, maxPitch);
        }
        else
        {
            SoundEffectPlayer.PlaySound(voiceClip, 1f, interruptSound);
        }
        onPlayVoiceClip.Invoke();
    }

    private static bool TapOrKeyPressed()
    {
        return Input.anyKeyDown || (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began);
    }

    /// <summary>
    /// Turns the last space before each line would pass charsPerLine into a line break, so the
    /// text keeps its length and typing never moves a word to the next line.
    /// </summary>
    private string WrapToCharsPerLine(string text)
    {
        if (charsPerLine <= 0)
        {
            return text;
        }

        char[] chars = text.ToCharArray();
        int lineStart = 0;
        int lastSpace = -1;
        for (int i = 0; i < chars.Length; i++)
        {
            if (chars[i] == '\n')
            {
                lineStart = i + 1;
                lastSpace = -1;
                continue;
            }
            if (chars[i] == ' ')
            {
                lastSpace = i;
            }
            if (i - lineStart >= charsPerLine && lastSpace >= lineStart)
            {
                chars[lastSpace] = '\n';
                lineStart = lastSpace + 1;
                lastSpace = -1;
            }
        }
        return new string(chars);
    }
}
