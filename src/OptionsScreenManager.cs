/*
 * Backs an options panel whose buttons step global settings by increments set in the inspector. It
 * covers text speed, effect volume, music volume and game speed, and shows each value with one
 * decimal. Start fills every label from GlobalGameSettings and sets the no-damage toggle from the
 * stored int. ToggleOnscreen slides the panel between two anchored positions and flips
 * onOffScreenState. Changes to music volume also tell the music manager to reapply its multiplier
 * at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsScreenManager : MonoBehaviour
{
    /// <summary>
    /// Must match where the panel actually starts, since ToggleOnscreen picks the slide direction
    /// from this value alone.
    /// </summary>
    public OnscreenOffscreenState onOffScreenState = OnscreenOffscreenState.OFFSCREEN;
    public Text textSpeedValueText;
    public float textSpeedIncrementAmount;

    public Text sfxVolumeText;
    public float sfxVolumeIncrementAmount;

    public Text musicVolumeText;
    public float musicVolumeIncrementAmount;

    public Text gameSpeedText;
    public float gameSpeedIncrementAmount;

    public Toggle noDamageModeToggle;

    public Vector2 offscreenPosition;
    public Vector2 onscreenPosition;

    private RectTransform rt;

    // Start is called before the first frame update
    void Start()
    {
        // rt has to be set here before ToggleOnscreen is called, because both lerps use it.
        rt = GetComponent<RectTransform>();

        UpdateTextSpeedValueText();
        UpdateSFXVolumeText();
        UpdateMusicVolumeText();
        UpdateGameSpeedText();

        // noDamageMode is stored as an int, so the toggle is on only when it equals (int)TF.True.
        noDamageModeToggle.isOn = (GlobalGameSettings.noDamageMode == (int)TF.True);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Called with the toggle's value; stores the choice as an int cast from TF rather than as a
    /// bool.
    /// </summary>
    public void SetNoDamageMode(bool b)
    {
        GlobalGameSettings.noDamageMode = (int)((b) ? TF.True : TF.False);
    }

    public void ToggleOnscreen()
    {
        if (onOffScreenState == OnscreenOffscreenState.OFFSCREEN)
        {
            RALNONOLerpTools.Lerp_RT(rt, offscreenPosition, onscreenPosition, 400.0f);
            onOffScreenState = OnscreenOffscreenState.ONSCREEN;
        }
        else
        {
            RALNONOLerpTools.Lerp_RT(rt, onscreenPosition, offscreenPosition, 400.0f);
            onOffScreenState = OnscreenOffscreenState.OFFSCREEN;
        }
    }


    //TEXT SPEED!
    public void TextSpeedUpButton()
    {
        GlobalGameSettings.textSpeedMultiplier += textSpeedIncrementAmount;
        UpdateTextSpeedValueText();
    }
    public void TextSpeedDownButton()
    {
        GlobalGameSettings.textSpeedMultiplier -= textSpeedIncrementAmount;
        UpdateTextSpeedValueText();
    }
    void UpdateTextSpeedValueText()
    {
        // The "0.0" format rounds only for display, so a stored 1.04 reads "1.0" while the setting
        // keeps its full value.
        textSpeedValueText.text = GlobalGameSettings.textSpeedMultiplier.ToString("0.0");
    }




    //SFX VOLUME!
    public void SFXVolumeUpButton()
    {
        // Only the stored multiplier and its label change here; no refresh call is made as there
        // is for music volume.
        GlobalGameSettings.soundEffectVolumeMultiplier += sfxVolumeIncrementAmount;
        UpdateSFXVolumeText();
    }
    public void SFXVolumeDownButton()
    {
        GlobalGameSettings.soundEffectVolumeMultiplier -= sfxVolumeIncrementAmount;
        UpdateSFXVolumeText();
    }
    void UpdateSFXVolumeText()
    {
        sfxVolumeText.text = GlobalGameSettings.soundEffectVolumeMultiplier.ToString("0.0");
    }





    //GAME SPEED!
    public void GameSpeedUpButton()
    {
        GlobalGameSettings.gameSpeedMultiplier += gameSpeedIncrementAmount;
        UpdateGameSpeedText();
    }
    public void GameSpeedDownButton()
    {
        GlobalGameSettings.gameSpeedMultiplier -= gameSpeedIncrementAmount;
        UpdateGameSpeedText();
    }
    public void UpdateGameSpeedText()
    {
        gameSpeedText.text = GlobalGameSettings.gameSpeedMultiplier.ToString("0.0");
    }






    //MUSIC VOLUME!
    public void MusicVolumeUpButton()
    {
        GlobalGameSettings.musicVolumeMultiplier += musicVolumeIncrementAmount;
        UpdateMusicVolumeText();

        //Make the music manager take into account the change immediately
        RALNONOMusicManager.RefreshVolumeMultiplier();
    }
    public void MusicVolumeDownButton()
    {
        GlobalGameSettings.musicVolumeMultiplier -= musicVolumeIncrementAmount;
        UpdateMusicVolumeText();

        //Make the music manager take into account the change immediately
        RALNONOMusicManager.RefreshVolumeMultiplier();
    }
    void UpdateMusicVolumeText()
    {
        musicVolumeText.text = GlobalGameSettings.musicVolumeMultiplier.ToString("0.0");
    }
}
