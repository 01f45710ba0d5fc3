/*
 * Runs a two-way call choice. Two candidate callers are shown in slots 0 and 1 with a shared
 * recipient. The player picks one by connecting its start hole to the end hole and then pressing
 * the speed button. A coroutine checks the connections each frame and shows a teaser line for
 * whichever choice is connected. After the choice is submitted, it sends the call dot to the
 * chosen hole and plays that branch's cutscenes. The choice data is matched to the event by its
 * two characters, from the JSON collection loaded in Start.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class QuantumCallManager : MonoBehaviour {
  [SerializeField]
  private RALNONOButton choiceOneButton;
  [SerializeField]
  private RALNONOButton choiceTwoButton;
  [SerializeField]
  private OrderDisplayManager characterSlotDisplay;
  [SerializeField]
  private DotSpawner dotSpawner;

  [SerializeField]
  private Vector2 topPreviewLocation;
  [SerializeField]
  private Vector2 bottomPreviewLocation;

  QuantumCallCollection quantumCallCollection;
  QuantumCallChoice curPendingChoice;
  /// <summary>
  /// -1 means nothing is connected, 1 means the top choice is wired to the recipient and 2 means
  /// the bottom one is.
  /// </summary>
  int curChoice;
  private bool quantumCallInProgress;
  /// <summary>
  /// Set by OnPressSpeedButton; the polling loop ends on the first frame that sees it true.
  /// </summary>
  private bool bSubmitChoice;
  private bool acceptSpeedButton = true;

  // Start is called before the first frame update
  void Start() {
    quantumCallCollection = FileManager.LoadQuantumCallCollectionFromJSON("QuantumCallData");
  }

  public void ProcessQuantumCall(QuantumCallEvent qce, LevelID curLevelID, CutsceneManager cutsceneManager) {
    // Callers can poll IsQuantumCallInProgress to learn when the coroutine has finished.
    StartCoroutine(ProcessQuantumCall_Coroutine(qce, curLevelID, cutsceneManager));
  }

  private IEnumerator ProcessQuantumCall_Coroutine(QuantumCallEvent qce, LevelID curLevelID, CutsceneManager cutsceneManager) {
    quantumCallInProgress = true;
    // On a level that is already beaten, the whole call is skipped and only the in-progress flag
    // is cleared.
    if (!SaveDataManager.GetLevelProgress(curLevelID).isBeaten) {
      QuantumCallData qd = FindQuantumCallData(qce); 
      if (qd != null) {
        // Slot 0 shows the first choice with the recipient, and slot 1 shows only the second
        // choice. The dot starts on slot 0, is also given slot 1's pair, and carries an order from
        // the first choice to the recipient.
        CharacterSlotPair cspOne = characterSlotDisplay.ForceShowCharacters(0, qd.choiceOne.character, qce.recipient);
        CharacterSlotPair cspTwo = characterSlotDisplay.ForceShowCharacters(1, qd.choiceTwo.character);
        GameObject callDot = dotSpawner.SpawnDot(
            cspOne, true, cspTwo, new Order(qd.choiceOne.character, qce.recipient, 0));

        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(1f, false, false);
        yield return cutsceneManager.ProcessCutscene(qce.preChoiceCutscene);

        ConnectorHole startHoleOne = cspOne.initialHole;
        ConnectorHole startHoleTwo = cspTwo.initialHole;
        // Both choices end at slot 0's end hole, so either start hole can be linked to it.
        ConnectorHole endHole = cspOne.endHole;
        // These are saved counts of earlier picks of each character. Their sum selects the teaser
        // line, and the chosen side's count selects the first cutscene.
        int choiceOnePrevCount = SaveDataManager.GetQuantumCallChoiceCount(qd.choiceOne.character);
        int choiceTwoPrevCount = SaveDataManager.GetQuantumCallChoiceCount(qd.choiceTwo.character);

        curChoice = -1;
        OverlayTextOneOff choiceOneText = null;
        OverlayTextOneOff choiceTwoText = null;
        bSubmitChoice = false;
        while (bSubmitChoice == false) {
          // If both start holes are connected, choice one wins because it is tested first.
          if (startHoleOne.IsConnectedTo(endHole, null)) {
            // The curChoice check spawns a teaser once for each change of connection rather than
            // on every frame.
            if (curChoice != 1) {
              curChoice = 1;
              if (choiceTwoText) {
                choiceTwoText.GoAway();
              }
              choiceOneText = CutsceneManager.SpawnOverlayText(new OverlayTextEvent {
                dLine = qd.choiceOne.teaserLines[choiceOnePrevCount + choiceTwoPrevCount],
                speakerChar = qd.choiceOne.character,
                size = OverlayTextBoxSize.MEDIUM,
                waitAfterTextTime = -1,
                xPos = topPreviewLocation.x,
                yPos = topPreviewLocation.y
              });
            }
          } else if (startHoleTwo.IsConnectedTo(endHole, null)) {
            if (curChoice != 2) {
              curChoice = 2;
              if (choiceOneText) {
                choiceOneText.GoAway();
              }
              choiceTwoText = CutsceneManager.SpawnOverlayText(new OverlayTextEvent {
                dLine = qd.choiceTwo.teaserLines[choiceOnePrevCount + choiceTwoPrevCount],
                speakerChar = qd.choiceTwo.character,
                size = OverlayTextBoxSize.MEDIUM,
                waitAfterTextTime = -1,
                xPos = bottomPreviewLocation.x,
                yPos = bottomPreviewLocation.y
              });
            }
          } else {
            // Losing the connection hides both teasers and resets curChoice, so speed presses are
            // ignored until a choice is connected again.
            curChoice = -1;
            if (choiceOneText) {
              choiceOneText.GoAway();
            }
            if (choiceTwoText) {
              choiceTwoText.GoAway();
            }
          }
          yield return null;
        }

        if (choiceOneText) {
          choiceOneText.GoAway();
        }
        if (choiceTwoText) {
          choiceTwoText.GoAway();
        }

        Debug.Log("Submitting Quantum call choice");
        // Touch input stays off while the dot travels to the chosen hole, and is turned back on
        // once the dot is gone.
        RALNONOTouchProxy.SetTouchControlsEnabled(false);
        CallDot callDotScript = callDot.GetComponent<CallDot>();
        if (curChoice == 1) {
          callDotScript.SetDestHole(startHoleOne);
        } else if (curChoice == 2) {
          callDotScript.SetDestHole(startHoleTwo);
        }
        callDotScript.SetNormalBehavior();
        callDotScript.FastForwardToEnd();
        // Uses Unity's overloaded null test, under which a destroyed GameObject compares equal to
        // null.
        while(callDot != null) {
          yield return null;
        }
        RALNONOTouchProxy.SetTouchControlsEnabled(true);

        QuantumCallChoice qNotChosen = null;
        QuantumCallChoice qChoice = null;
        int choicePrevCount = -1;
        int otherPrevCount = -1;
        if (curChoice == 1) {
          qChoice = qd.choiceOne;
          curPendingChoice = qd.choiceOne;
          qNotChosen = qd.choiceTwo;
          choicePrevCount = choiceOnePrevCount;
          otherPrevCount = choiceTwoPrevCount;
        } else if (curChoice == 2) {
          qChoice = qd.choiceTwo;
          curPendingChoice = qd.choiceTwo;
          qNotChosen = qd.choiceOne;
          choicePrevCount = choiceTwoPrevCount;
          otherPrevCount = choiceOnePrevCount;
        }
        characterSlotDisplay.ClearAllCharacterSlots();
        // Queues otherPrevCount + 1 cutscenes starting at index choicePrevCount. For example, if
        // this choice was picked twice before and the other once, cutscenes 2 and 3 are played.
        List<CutsceneEvent> cutscenesToPlay = new List<CutsceneEvent>();
        for (int i = 0; i <= otherPrevCount; i++) {
          cutscenesToPlay.Add(qChoice.cutscenes[choicePrevCount + i]);
        }
        for (int i = 0; i < cutscenesToPlay.Count; i++) {
          // Each cutscene except the last keeps the portraits, the darkened screen, the pause and
          // its final dialogue line, so the sequence plays as one continuous scene.
          if (i < (cutscenesToPlay.Count - 1)) {
            cutscenesToPlay[i].clearPortraitsAfterward = false;
            cutscenesToPlay[i].unpauseAfterward = false;
            cutscenesToPlay[i].keepScreenDarkened = true;
            foreach (CutsceneSubEvent ev in cutscenesToPlay[i].cutsceneSubEvents) {
              if (ev is DialogueEvent) {
                (ev as DialogueEvent).keepLastLineOnscreen = true;
              }
            }
          }
          yield return cutsceneManager.ProcessCutscene(cutscenesToPlay[i]);
        }
      }
    }
    quantumCallInProgress = false;
    yield return null;
  }

  /// <summary>
  /// Returns null until a choice has been submitted, and the last submitted choice after that.
  /// </summary>
  public QuantumCallChoice GetPendingChoice() {
    return curPendingChoice;
  }

  public void SetChoice(int c) {
    curChoice = c;
  }

  public bool IsQuantumCallInProgress() {
    return quantumCallInProgress;
  }

  /// <summary>
  /// Searches in order and returns the first entry whose two choice characters match the event's in
  /// the same order, or null if none matches.
  /// </summary>
  private QuantumCallData FindQuantumCallData(QuantumCallEvent qce) {
    foreach(QuantumCallData d in quantumCallCollection.quantumCallData) {
      if (d.choiceOne.character == qce.choiceOne && d.choiceTwo.character == qce.choiceTwo) {
        return d;
      }
    }
    return null;
  }

  /// <summary>
  /// SetAcceptSpeedButton can turn this off; otherwise it submits only while a choice is connected.
  /// </summary>
  public void OnPressSpeedButton() {
    if (acceptSpeedButton == false) {
      return;
    }
    if (curChoice == 1 || curChoice == 2) {
      bSubmitChoice = true;
    }
  }

  public void SetAcceptSpeedButton(bool b) {
    acceptSpeedButton = b;
  }
}
