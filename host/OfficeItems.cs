using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The office items: each one's look (the prefab its item data names; the empty item the slots fill is the
/// level board's "RALNONO/Prefabs/RALNONOItem_Empty"), their combinations, and the persistent close-up view.
/// </summary>
public static class OfficeItems
{
    static readonly string[] Items = { "Office_NoteLeft", "Office_NoteRight", "Office_Note" };

    public static void Register()
    {
        foreach (string name in Items)
        {
            Engine.RegisterPrefab("Prefabs/Items/" + name, () => Make.Add<SpriteRenderer>(new GameObject(name), s => s.sprite = Make.Sprite(name)).gameObject);
        }
    }

    /// <summary>The two halves of the torn note make the note.</summary>
    public static List<RALNONOItemInteractData> Interactions()
    {
        return new List<RALNONOItemInteractData>
        {
            new RALNONOItemInteractData { firstItem = Item("Office_NoteLeft"), secondItem = Item("Office_NoteRight"), combineResultItem = Item("Office_Note") },
        };
    }

    static RALNONOItemData Item(string name)
    {
        return Resources.Load<RALNONOItemData>("ItemData/" + name);
    }

    /// <summary>The close-up: a dimmed background, the item's front and back, and the flip and back buttons.</summary>
    public static void BuildCloseupView()
    {
        GameObject root = Make.Root("RALNONOItemCloseupView");
        root.transform.position = new Vector3(0f, 0f, -5f);
        SpriteRenderer bg = Make.SpriteObj(root, "CloseupBackground", 0f, 0f, "CloseupBackground", 20f, 12f);
        SpriteRenderer front = Make.SpriteObj(root, "CloseupFront", 0f, 0.5f, "CloseupFront", 5f, 5f);
        SpriteRenderer back = Make.SpriteObj(root, "CloseupBack", 0f, 0.5f, "CloseupBack", 5f, 5f);
        RALNONOButton flip = MainMenu2D.OfficeButton(root, "FlipButton", -1.5f, -3.5f, "Flip");
        RALNONOButton close = MainMenu2D.OfficeButton(root, "CloseupBackButton", 1.5f, -3.5f, "Back");
        foreach (Component c in new Component[] { bg, front, back, flip, close })
        {
            c.gameObject.SetActive(false);
        }
        RALNONOItemCloseupView view = Make.Add<RALNONOItemCloseupView>(root, v =>
        {
            Make.Set(v, "bgSpr", bg);
            Make.Set(v, "frontSpr", front);
            Make.Set(v, "backSpr", back);
            Make.Set(v, "flipButton", flip);
            Make.Set(v, "backButton", close);
        });
        flip.onTapEvent.AddListener(view.FlipItem);
        close.onTapEvent.AddListener(view.CloseDisplay);
    }
}
