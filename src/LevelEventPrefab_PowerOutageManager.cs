/*
 * Runs a power-outage level event. It finds the room lights and switchboard by scene object name,
 * then cuts switchboard power and light intensity. It then spawns a generator crank that is
 * registered with the switchboard, strips the room lights' Animators, and starts a separate
 * coroutine that drains power on a timed tick. When the event is replayed during a level restore,
 * the flicker, the waits, the dialogue and the touch toggling are skipped, while the power cut,
 * the generator and the drain still happen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelEventPrefab_PowerOutageManager : LevelEventPrefab
{
    /// <summary>
    /// Added to switchboard power on each drain tick. It is also multiplied by .01 for the room
    /// lights, so -0.05 gives -0.0005 intensity per tick.
    /// </summary>
    [SerializeField]
    float powerDrainRate = -0.05f;

    [SerializeField]
    GameObject generatorPrefab;

    RALNONOLightController roomLightController;
    RALNONOLightController switchboardLightController;
    Switchboard switchboard;

    protected override IEnumerator RunLevelEvent_Private(bool isOnLevelRestore)
    {
        // These lookups must come first, because ShortOutLights uses switchboard and
        // switchboardLightController.
        roomLightController = GameObject.Find("RoomLightController").GetComponent<RALNONOLightController>();
        switchboard = GameObject.Find("Switchboard").GetComponent<Switchboard>();
        switchboardLightController = switchboard.GetLightController();

        yield return ShortOutLights(isOnLevelRestore);

        if (!isOnLevelRestore)
        {
            yield return RunDialogueEvent(prefabEvent.dialogueEvents[0]);
            // Touch input stays off from after the first dialogue until after the second, while
            // the generator appears.
            RALNONOTouchProxy.SetTouchControlsEnabled(false);
        }

        // The generator is parented under the object named "LowerLip", and its crank is given the
        // same switchboard that the drain loop reduces.
        GameObject generator = GameObject.Instantiate(generatorPrefab, GameObject.Find("LowerLip").transform);
        GeneratorCrank crank = generator.GetComponent<GeneratorCrank>();
        crank.RegisterSwitchboard(switchboard);

        if (!isOnLevelRestore)
        {
            yield return RALNONOTime.WaitForSeconds_FramerateIndependent(1.5f, false, false);
            yield return RunDialogueEvent(prefabEvent.dialogueEvents[1]);
            RALNONOTouchProxy.SetTouchControlsEnabled(true);
        }

        //Destroy the animation components on the lights
        foreach (Light light in roomLightController.GetLights())
        {
            Animator animController = light.gameObject.GetComponent<Animator>();
            // Lights without an Animator are left unchanged.
            if (animController)
            {
                GameObject.Destroy(animController);
            }
        }

        // Started on this component, so the drain continues after this event coroutine finishes.
        StartCoroutine(GameplayBehavior());

        yield return null;
    }

    IEnumerator ShortOutLights(bool isOnLevelRestore)
    {
        // Do flickery blinky lights
        if(!isOnLevelRestore)
        {
            roomLightController.SetAnimationTrigger("FlickerLight");
            yield return RALNONOTime.WaitForSeconds_FramerateIndependent(2.0f, false, false);
        }

        // The power cut and the zeroed switchboard light run in both modes, so a restore reaches
        // the same dark state without the waits.
        switchboard.AddPower(-100f);
        switchboardLightController.SetIntensityPercentage(0.0f);

        if (!isOnLevelRestore)
        {
            yield return RALNONOTime.WaitForSeconds_FramerateIndependent(1.0f, false, false);
        }
        
        yield return null;
    }

    IEnumerator GameplayBehavior()
    {
        //This is a loop meant to slowly drain the power until the generator is used
        bool shouldEnd = false;

        while (!shouldEnd)
        {
            // With a 0.05 s wait plus the extra frame yield, the loop gives a little under 20
            // ticks per second. At -0.05 per tick, that is just under 1 power lost per second of
            // play.
            yield return RALNONOTime.WaitForSeconds_FramerateIndependent(.05f, false, false);

            //Only drain power on the tick if the level is ready to be played
            if (!CutsceneManager.CutsceneInProgress() && !MovieManager.MovieInProgress() && !GameManager.IsLevelPaused() && !GameManager.IsLevelSoftPaused())
            {
                switchboard.AddPower(powerDrainRate);
                roomLightController.AddIntensityPercentage(powerDrainRate * .01f);
            }

            yield return null;
        }

        yield return null;
    }
}
