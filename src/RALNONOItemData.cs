/*
 * Asset describing one item type (its prefab, close-up sprites, tags, scale and whether it is
 * saved), plus a loader that finds such an asset under Resources.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ItemData", menuName = "ScriptableObjects/Item Data", order = 1)]
public class RALNONOItemData : ScriptableObject
{
    public string itemName; // asset name.
    public string resourcePath;

    public GameObject itemPrefab;

    // Sprites used for the expanded item view in the inventory.
    public Sprite frontCloseup;
    public Sprite backCloseup;

    public List<string> itemTags = new List<string>();

    public bool isSaveable = false;

    public Vector3 defaultScale = Vector3.one;

    public static RALNONOItemData FindItemDataByPath(string itemDataPath)
    {
        // Tries the path as given, then inside the ItemData folder, so "Key" is looked up as "Key"
        // and then "ItemData/Key"; null comes back if neither loads.
        RALNONOItemData id = Resources.Load<RALNONOItemData>(itemDataPath);
        if (!id)
        {
            id = Resources.Load<RALNONOItemData>("ItemData/" + itemDataPath);
        }
        return id;
    }
}
