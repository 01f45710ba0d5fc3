using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The prefabs several scenes share; each is an asset that never runs until instantiated.</summary>
public static class Prefabs
{
    public static void Register()
    {
        Engine.RegisterPrefab("Prefabs/OverlayTextPrefab_Small", () => OverlayText("OverlayTextPrefab_Small", 6f));
        Engine.RegisterPrefab("Prefabs/OverlayTextPrefab_Medium", () => OverlayText("OverlayTextPrefab_Medium", 9f));
        Engine.RegisterPrefab("Prefabs/OverlayTextPrefab_Large", () => OverlayText("OverlayTextPrefab_Large", 12f));
    }

    /// <summary>An overlay text box: OverlayTextOneOff on the root, the text box below it. The root is an
    /// overlay canvas at 100 units to a world unit, so the text box's place and size are in those units.</summary>
    static GameObject OverlayText(string name, float width)
    {
        GameObject root = new GameObject(name);
        root.AddComponent<RectTransform>().sizeDelta = new Vector2(width * 100f, 200f);
        root.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
        root.AddComponent<OverlayTextOneOff>();
        GameObject text = Make.UI(root, "OverlayText", 0f, 0f, width * 100f, 200f);
        Make.Add<TextMeshProUGUI>(text, t => t.raycastTarget = false);
        Make.Add<RALNONOTextBox>(text);
        return root;
    }

    /// <summary>The portrait rig: Head with Eyes and Accessory, and Chest; an Image and an Animator on each.</summary>
    public static GameObject PortraitRig()
    {
        return Engine.BuildAsset(() =>
        {
            GameObject root = new GameObject("PortraitRig");
            root.AddComponent<RectTransform>().sizeDelta = new Vector2(3f, 5f);
            GameObject head = Part(root, "Head", 0f, 1f);
            GameObject eyes = Part(head, "Eyes", 0f, 0.2f);
            GameObject accessory = Part(head, "Accessory", 0f, 0.6f);
            GameObject chest = Part(root, "Chest", 0f, -1.2f);
            Make.Add<PortraitRig>(root, r =>
            {
                r.blinkChance = 0.01f;
                r.character = root;
                r.head = head;
                r.eyes = eyes;
                r.chest = chest;
                r.accessory = accessory;
            });
            return root;
        });
    }

    static GameObject Part(GameObject parent, string name, float x, float y)
    {
        GameObject go = Make.UI(parent, name, x, y, 2f, 2f);
        Make.Add<Image>(go, i =>
        {
            i.sprite = Make.Sprite("Portrait" + name);
            i.raycastTarget = false;
        });
        Make.Add<Animator>(go);
        return go;
    }

    public static GameObject MovieText()
    {
        return Engine.BuildAsset(() =>
        {
            GameObject root = new GameObject("MovieText");
            root.AddComponent<RectTransform>().sizeDelta = new Vector2(12f, 2f);
            Make.Add<TextMeshProUGUI>(root, t => t.raycastTarget = false);
            Make.Add<RALNONOTextBox>(root);
            Make.Add<MovieText>(root);
            return root;
        });
    }

    public static GameObject MovieImage()
    {
        return Engine.BuildAsset(() =>
        {
            GameObject root = new GameObject("MovieImage");
            root.AddComponent<RectTransform>().sizeDelta = new Vector2(6f, 4f);
            Make.Add<Image>(root, i => i.color = new Color(1f, 1f, 1f, 0f));
            Make.Add<MovieImage>(root);
            return root;
        });
    }
}
