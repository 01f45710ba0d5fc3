using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's board: the "Switchboard" with its circuit slots (filled from the level's data) and light
/// controller, the spare holes, and the wires; and the prefabs the board loads by path (the circuits item
/// data points at, the empty item slots fill) or holds (the click and clock effects).
/// </summary>
public static class LevelBoard
{
    /// <summary>Circuit slots "CircuitSlot1".."CircuitSlot4"; a circuit's holes sit 0.75 left and right of its slot.</summary>
    static readonly Vector2[] CircuitSlots = { new Vector2(-2.5f, 2f), new Vector2(2.5f, 2f), new Vector2(-2.5f, -1f), new Vector2(2.5f, -1f) };

    public static void RegisterPrefabs()
    {
        Engine.RegisterPrefab("Prefabs/Switchboard/Circuit", Circuit);
        Engine.RegisterPrefab("RALNONO/Prefabs/RALNONOItem_Empty", EmptyItem);
    }

    /// <summary>
    /// Every wire end snaps to its nearest hole when the level starts, so each wire rests in a pair of
    /// spare holes along the bottom, whatever circuits the level has. A call routed into a spare hole fails.
    /// </summary>
    public static Switchboard Build(out List<Wire> wires)
    {
        GameObject root = Make.Root("Switchboard");
        for (int i = 0; i < CircuitSlots.Length; i++)
        {
            string id = "CircuitSlot" + (i + 1);
            Make.Add<RALNONOItemPrefabSlot>(Make.Child(root, id, CircuitSlots[i].x, CircuitSlots[i].y), s => Make.Set(s, "slotID", id));
        }
        RALNONOLightController lights = Make.Add<RALNONOLightController>(root, c => Make.Set(c, "lights", new List<Light> { Make.Add<Light>(Make.Child(root, "BoardLight")) }));
        Switchboard board = Make.Add<Switchboard>(root, s => Make.Set(s, "boardLightController", lights));

        GameObject clickEffect = Effect("ClickEffect");
        wires = new List<Wire>();
        for (int i = 0; i < 3; i++)
        {
            Vector2 a = new Vector2(-6f + 3f * i, -3.5f), b = a + new Vector2(1.5f, 0f);
            Hole(root, "SpareHole" + (2 * i + 1), a.x, a.y);
            Hole(root, "SpareHole" + (2 * i + 2), b.x, b.y);
            wires.Add(BuildWire("Wire" + (i + 1), a, b, clickEffect));
        }
        return board;
    }

    public static ConnectorHole Hole(GameObject parent, string name, float x, float y)
    {
        GameObject go = Make.SpriteObj(parent, name, x, y, "Hole").gameObject;
        go.tag = "Connector_Hole";
        Make.Box(go, 0.6f, 0.6f, true);
        return Make.Add<ConnectorHole>(go);
    }

    /// <summary>A wire: end A, two links hanging below, end B; each body hinged to the one before it.</summary>
    static Wire BuildWire(string name, Vector2 a, Vector2 b, GameObject clickEffect)
    {
        GameObject root = Make.Root(name);
        Vector2 sag = new Vector2(0f, -0.4f);
        Rigidbody2D endA = Body(root, name + "EndA", a), link1 = Body(root, name + "Link1", Vector2.Lerp(a, b, 1f / 3f) + sag);
        Rigidbody2D link2 = Body(root, name + "Link2", Vector2.Lerp(a, b, 2f / 3f) + sag), endB = Body(root, name + "EndB", b);
        Hinge(endA, link1, false);
        Hinge(link1, endA, true);
        Hinge(link2, link1, true);
        Hinge(endB, link2, true);
        Link(link1, null, link2, endA);
        Link(link2, link1, null, endB);
        WireEnd wireEndA = End(endA, link1, clickEffect), wireEndB = End(endB, link2, clickEffect);
        wireEndA.otherEnd = wireEndB;
        wireEndB.otherEnd = wireEndA;
        return wireEndA.myWire = wireEndB.myWire = Make.Add<Wire>(root, w =>
        {
            w.end1 = wireEndA;
            w.end2 = wireEndB;
            w.wireWidth = 0.1f;
        });
    }

    static Rigidbody2D Body(GameObject parent, string name, Vector2 pos)
    {
        GameObject go = Make.Child(parent, name, pos.x, pos.y);
        Make.Add<RigidBodyPauser>(go);
        return Make.Add<Rigidbody2D>(go);
    }

    /// <summary>Joins the body to another; a drawn joint has a line stretched between the two.</summary>
    static void Hinge(Rigidbody2D body, Rigidbody2D to, bool drawn)
    {
        Make.Add<HingeJoint2D>(body.gameObject, h => h.connectedBody = to);
        if (drawn)
        {
            Make.Add<StretchSpriteBetweenTransforms>(body.gameObject, s => s.lineImgTF = Make.SpriteObj(body.gameObject, "Line", 0f, 0f, "WireLine").transform);
        }
    }

    static void Link(Rigidbody2D link, Rigidbody2D prev, Rigidbody2D next, Rigidbody2D wireEnd)
    {
        Make.Add<WireNode>(link.gameObject, n =>
        {
            n.prevTF = prev != null ? prev.transform : wireEnd.transform;
            n.nextTF = next != null ? next.transform : wireEnd.transform;
        });
        Make.Add<WireLink>(link.gameObject, l =>
        {
            l.prevLink = prev != null ? prev.transform : null;
            l.nextLink = next != null ? next.transform : null;
            l.connectedWireEnd = wireEnd.transform;
        });
    }

    /// <summary>A wire end: a trigger that finds holes and takes touches, and the collider it has while loose.</summary>
    static WireEnd End(Rigidbody2D body, Rigidbody2D link, GameObject clickEffect)
    {
        GameObject go = body.gameObject;
        Make.Box(go, 0.5f, 0.5f, true);
        BoxCollider2D looseCollider = Make.Box(go, 0.5f, 0.5f);
        Make.Add<DotNode>(go);
        return Make.Add<WireEnd>(go, e =>
        {
            e.wireEndSpr = Make.SpriteObj(go, "Plug", 0f, 0f, "WirePlug");
            e.selectionIndicatorSpr = Make.SpriteObj(go, "SelectionIndicator", 0f, 0f, "SelectionIndicator");
            e.nearestHoleIndicatorSpr = Make.SpriteObj(go, "NearestHoleIndicator", 0f, 0f, "NearestHoleIndicator");
            e.pluggedInSprite = Make.Sprite("WirePlug");
            e.unpluggedSprite = Make.Sprite("WirePlugLoose");
            e.clickEffectPrefab = clickEffect;
            e.connectedTF = link.transform;
            e.maxDistanceBetween = 20f;
            Make.Set(e, "unpluggedCollider", looseCollider);
        });
    }

    /// <summary>A circuit: two holes, joined through it, and the slot for a gadget between them.</summary>
    static GameObject Circuit()
    {
        GameObject root = new GameObject("Circuit");
        Make.Add<SpriteRenderer>(root, s => s.sprite = Make.Sprite("Circuit"));
        ConnectorHole first = Hole(root, "CircuitHoleA", -0.75f, 0f), second = Hole(root, "CircuitHoleB", 0.75f, 0f);
        GameObject slot = Make.SpriteObj(root, "GadgetSlot", 0f, 0f, "GadgetSlot").gameObject;
        Make.Box(slot, 0.8f, 0.8f, true);
        RALNONOSlot gadgetSlot = Make.Add<RALNONOSlot>(slot, s =>
        {
            Make.Set(s, "slotID", string.Empty);
            Make.Set(s, "bgSpr", slot.GetComponent<SpriteRenderer>());
            Make.Set(s, "highlightSpr", Hidden(slot, "SlotHighlight"));
            Make.Set(s, "silhouetteSpr", Hidden(slot, "Silhouette"));
            Make.Set(s, "silhouetteHighlightSpr", Hidden(slot, "SilhouetteHighlight"));
            Make.Set(s, "acceptedTags", new List<string> { "Gadget" });
        });
        Make.Add<SwitchboardCircuit>(root, c =>
        {
            Make.Set(c, "gadgetSlot", gadgetSlot);
            Make.Set(c, "firstHole", first);
            Make.Set(c, "secondHole", second);
        });
        return root;
    }

    static SpriteRenderer Hidden(GameObject parent, string name)
    {
        SpriteRenderer sprite = Make.SpriteObj(parent, name, 0f, 0f, name);
        sprite.gameObject.SetActive(false);
        return sprite;
    }

    /// <summary>The item a slot makes for item data; the data's prefab goes inside it.</summary>
    static GameObject EmptyItem()
    {
        GameObject item = new GameObject("RALNONOItem_Empty");
        Make.Box(item, 1f, 1f);
        Make.Add<Rigidbody2D>(item, r => r.bodyType = RigidbodyType2D.Kinematic);
        Make.Add<RALNONOItem>(item);
        return item;
    }

    /// <summary>A one-off effect that removes itself once its half-second animation has played.</summary>
    public static GameObject Effect(string name)
    {
        return Engine.BuildAsset(() =>
        {
            GameObject go = new GameObject(name);
            Make.Add<SpriteRenderer>(go, s => s.sprite = Make.Sprite(name));
            Make.Add<Animator>(go, a => a.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { length = 0.5f } } });
            Make.Add<PlayAnimationOnce>(go);
            return go;
        });
    }
}
