/*
 * Acts as a press-and-hold button. While it is held, GetCurrentSpeedMult returns speedMultiplier
 * instead of 1, the sprite shows rightSpr and onInputDown fires. Releasing it restores those and
 * fires onInputUp. Mouse and touch input share the same two handlers. Each release is also
 * forwarded to QuantumCallManager, which uses it to submit a choice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SpeedButton : RALNONOTouchRegistree {
  SpriteRenderer spr;

  public Sprite leftSpr;
  public Sprite rightSpr;

  public float speedMultiplier = 10f;
  /// <summary>
  /// Holds 1 when released and speedMultiplier while held, which is 10 with the default.
  /// </summary>
  private float curSpeedMult;
  public UnityEvent onInputDown = new UnityEvent();
  public UnityEvent onInputUp = new UnityEvent();

  private bool isPressed;

  private AudioClip buttonSound;

  [SerializeField]
  private QuantumCallManager quantumCallManager;

  // Use this for initialization
  void Start() {
    spr = GetComponent<SpriteRenderer>();
    curSpeedMult = 1;
    buttonSound = SoundClipManager.GetSoundClip("ButtonPress");
    RegisterForTouchNotifs();
    LevelManager lm = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>();
    lm.onLevelPaused.AddListener(OnLevelPaused);
    lm.onLevelUnpaused.AddListener(OnLevelUnpaused);
  }

  // Update is called once per frame
  void Update() {}

  public float GetCurrentSpeedMult() {
    return curSpeedMult;
  }

  public void OnMouseOver() {
  }

  public void OnMouseExit() {
  }

  /// <summary>
  /// Ignored while paused, so a press cannot speed up a paused level.
  /// </summary>
  private void OnMouseDown() {
    if (GameManager.IsLevelPaused()) {
      return;
    }
    spr.sprite = rightSpr;
    curSpeedMult = speedMultiplier;
    isPressed = true;

    SoundEffectPlayer.PlaySound(buttonSound, 0.4f, false, 1f, 1f);

    onInputDown.Invoke();
  }

  public void OnMouseUp() {
    // Runs before the pause check, so a release reaches the quantum call manager even while the
    // level is paused.
    quantumCallManager.OnPressSpeedButton();
    if (GameManager.IsLevelPaused()) {
      return;
    }
    spr.sprite = leftSpr;
    curSpeedMult = 1;
    isPressed = false;

    SoundEffectPlayer.PlaySound(buttonSound, 0.4f, false, 1f, 1f);
    
    onInputUp.Invoke();
  }

  public override void OnTouchBegin() {
    OnMouseDown();
  }

  /// <summary>
  /// A tap is a full press and release in one call, so no speed boost remains afterwards, but a
  /// quantum choice can still be submitted.
  /// </summary>
  public override void OnTap() {
    OnMouseDown();
    OnMouseUp();
  }

  public override void OnTouchContinue() { }

  public override void OnTouchEnd() {
    OnMouseUp();
  }

  public bool IsPressed() {
    return isPressed;
  }

  /// <summary>
  /// Touches stop reaching this button while paused; mouse presses are turned away by the pause
  /// checks instead.
  /// </summary>
  private void OnLevelPaused() {
    DeregisterFromTouchNotifs();
  }

  private void OnLevelUnpaused() {
    RegisterForTouchNotifs();
  }
}
