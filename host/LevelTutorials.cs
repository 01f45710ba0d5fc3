using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's tutorials, one each for LevelManager's tutorial list, on the object "Tutorials" with the
/// pointer and the three pair indicators (line sprites the tutorials stretch between holes, hidden until
/// then) they share. The first call and distortion tutorials name the circuit slot to route through; the
/// quantum call tutorial the holes of the quantum call's first two slot pairs (QuantumCallManager shows
/// the first caller and the recipient on the first, the second caller on the second).
/// </summary>
public static class LevelTutorials
{
    public static List<TutorialData> Build(GameObject level, LevelManager manager, Switchboard board, SpeedButton speed, OrderDisplayManager display)
    {
        GameObject root = Make.Child(level, "Tutorials");
        AutoPointer pointer = Make.Add<AutoPointer>(Make.SpriteObj(root, "TutorialPointer", 0f, 0f, "TutorialPointer").gameObject);
        pointer.transform.position = new Vector3(0f, 0f, -3f);
        Transform[] indicators = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            indicators[i] = Make.SpriteObj(root, "PairIndicator" + (i + 1), 0f, 0f, "PairIndicator").transform;
            indicators[i].gameObject.SetActive(false);
        }
        List<CharacterSlotPair> pairs = display.characterSlotPairs;

        List<TutorialData> list = new List<TutorialData>();
        void Add<T>(TutorialID id, System.Action<T> setup = null) where T : TutorialBase
        {
            T t = Make.Add<T>(root, tutorial =>
            {
                tutorial.pointer = pointer;
                tutorial.levelManager = manager;
                tutorial.switchboard = board;
                tutorial.firstPairIndicator = indicators[0];
                tutorial.secondPairIndicator = indicators[1];
                tutorial.thirdPairIndicator = indicators[2];
                setup?.Invoke(tutorial);
            });
            list.Add(new TutorialData { tutorialID = id, tutorialScript = t });
        }
        Add<TutorialFirstCall>(TutorialID.FIRST_CALL, t =>
        {
            t.speedButton = speed;
            t.bridgeCircuitSlotName = "CircuitSlot1";
        });
        Add<TutorialDistortion>(TutorialID.DISTORTION, t => t.transistorCircuitSlotName = "CircuitSlot2");
        Add<TutorialDoubleDistortion>(TutorialID.DOUBLE_DISTORTION);
        Add<TutorialGadgetPlacement>(TutorialID.GADGET_PLACEMENT);
        Add<TutorialQuantumCall>(TutorialID.QUANTUM_CALL, t =>
        {
            Make.Set(t, "jfkHole", pairs[0].initialHole);
            Make.Set(t, "lbjHole", pairs[1].initialHole);
            Make.Set(t, "khrushchevHole", pairs[0].endHole);
            Make.Set(t, "speedButton", speed);
            Make.Set(t, "alternateLocation", new Vector2(0f, -230f));
        });
        return list;
    }
}
