using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The level's gadgets: the gadget prefabs their item data names (each with its charge lights and effects),
/// the quick select dial with its slots and the button at its centre that opens and closes it, and the
/// power outage level event with the generator it spawns.
/// </summary>
public static class LevelGadgets
{
    /// <summary>
    /// The plain stabilizer's chance starts low enough that it lasts out its two charges and breaks on its
    /// third stabilization; the others start below zero and rise a tenth a use.
    /// </summary>
    public static void RegisterPrefabs()
    {
        Engine.RegisterPrefab("Prefabs/Switchboard/Stabilizer", () => Gadget<StabilizerGadget>("Stabilizer", 2, -3.5f, 1.5f));
        Engine.RegisterPrefab("Prefabs/Switchboard/SpeedStabilizer", () => Gadget<StabilizerGadget>("SpeedStabilizer", 3, -0.2f, 0.1f,
            new GadgetEffectData { type = GadgetEffectType.SPEED, scope = GadgetEffectScope.ON_INTERACT, value = 2f }));
        Engine.RegisterPrefab("Prefabs/Switchboard/Teleporter", () => Gadget<TeleporterGadget>("Teleporter", 1, -0.2f, 0.1f));
        Engine.RegisterPrefab("Prefabs/LevelEvents/PowerOutage", () =>
            Make.Add<LevelEventPrefab_PowerOutageManager>(new GameObject("PowerOutage"), p => Make.Set(p, "generatorPrefab", Generator())).gameObject);
    }

    /// <summary>A gadget: its sprite first (the item sizes its collider round it), then a charge light per charge.</summary>
    static GameObject Gadget<T>(string name, int charges, float breakChance, float breakChanceIncrease, params GadgetEffectData[] effects) where T : SwitchboardGadget
    {
        GameObject root = new GameObject(name);
        Make.Add<SpriteRenderer>(root, s => s.sprite = Make.Sprite(name));
        Make.Add<T>(root, g =>
        {
            g.maxCharges = charges;
            g.fullRechargeTime = 25f;
            g.chargeLights = Enumerable.Range(0, charges).Select(i =>
            {
                GameObject light = Make.SpriteObj(root, "ChargeLight" + (i + 1), 0.25f * i - 0.25f, -0.4f, "ChargeLight", 0.2f, 0.2f).gameObject;
                Animator animator = Make.Add<Animator>(light);
                Make.Add<RALNONOAnimPauser>(light);
                return animator;
            }).ToArray();
            Make.Set(g, "breakChance", breakChance);
            Make.Set(g, "breakChanceIncrease", breakChanceIncrease);
            Make.Set(g, "gadgetEffects", effects.ToList());
        });
        return root;
    }

    /// <summary>The generator, spawned under "LowerLip": turning its crank round the handle powers the board.</summary>
    static GameObject Generator()
    {
        return Engine.BuildAsset(() =>
        {
            GameObject root = new GameObject("Generator");
            root.transform.position = new Vector3(3f, 0f, 0f);
            Make.Add<SpriteRenderer>(root, s => s.sprite = Make.Sprite("Generator"));
            Make.Box(root, 2f, 1.2f);
            Make.Add<GeneratorCrank>(root, g => g.crankHandle = Make.SpriteObj(root, "CrankHandle", 0f, 0f, "CrankHandle").transform);
            return root;
        });
    }

    /// <summary>The quick select dial in the upper left: three slots round the button that opens and closes it.</summary>
    public static InventoryRotaryView QuickSelect(GameObject parent)
    {
        GameObject dial = Make.Child(parent, "QuickSelect", -5f, 4.2f);
        for (int i = 0; i < 3; i++)
        {
            float angle = (200f + 70f * i) * Mathf.Deg2Rad;
            Slot(dial, "QuickSelect" + (i + 1), 1.2f * Mathf.Cos(angle), 1.2f * Mathf.Sin(angle));
        }
        InventoryRotaryView view = Make.Add<InventoryRotaryView>(dial);
        MainMenu2D.OfficeButton(dial, "QuickSelectDial", 0f, 0f, "Quick Select").onTapEvent.AddListener(view.ToggleOpen);
        return view;
    }

    /// <summary>A dial slot for gadgets; the level manager fills it and the player's items stay theirs.</summary>
    static void Slot(GameObject dial, string id, float x, float y)
    {
        GameObject slot = Make.SpriteObj(dial, id, x, y, "GadgetSlot").gameObject;
        Make.Box(slot, 0.8f, 0.8f, true);
        Make.Add<RALNONOSlot>(slot, s =>
        {
            Make.Set(s, "slotID", id);
            Make.Set(s, "bgSpr", slot.GetComponent<SpriteRenderer>());
            foreach (string field in new[] { "highlightSpr", "silhouetteSpr", "silhouetteHighlightSpr" })
            {
                SpriteRenderer sprite = Make.SpriteObj(slot, field, 0f, 0f, field);
                sprite.gameObject.SetActive(false);
                Make.Set(s, field, sprite);
            }
            Make.Set(s, "acceptedTags", new List<string> { "Gadget" });
            Make.Set(s, "initFromPersistentInventory", false);
            Make.Set(s, "syncPersistentInventory", false);
        });
    }
}
