/*
 * Keeps a map from slot IDs to the item data stored in them, mirrored into the save data as slot
 * ID to resource path. One instance survives scene loads, rebuilds the map whenever a save file
 * loads and then raises onInventoryInitialized; the static add, remove and query methods all go
 * through that instance, so it must have woken first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class RALNONOPersistentInventory : MonoBehaviour
{
    /// <summary>
    /// Static, so it stays true once the first save data has been read.
    /// </summary>
    private static bool initialized = false;
    private static RALNONOPersistentInventory instance;

    private Dictionary<string, RALNONOItemData> currentContents = new Dictionary<string, RALNONOItemData>();

    public static UnityEvent onInventoryInitialized = new UnityEvent();

    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            instance.OnStartup();
        }
        else
        {
            Destroy(gameObject);
        }        
    }

    private void OnStartup()
    {
        // Save data already available is read at once, and the listener is added either way so
        // later save loads rebuild the map too.
        if (SaveDataManager.IsInitialized())
        {
            OnSaveFileLoaded();
        }

        SaveDataManager.onSaveFileLoaded.AddListener(OnSaveFileLoaded);
    }

    private void OnSaveFileLoaded()
    {
        currentContents.Clear();

        // read data from save data manager
        foreach (KeyValuePair<string, string> pair in SaveDataManager.GetCurrentSaveData().inventoryItems)
        {
            // Each saved value is a resource path; entries whose asset is not item data are left
            // out of the map but stay in the save data.
            Object loadedObj = Resources.Load(pair.Value);
            if (loadedObj is RALNONOItemData)
            {
                currentContents.Add(pair.Key, loadedObj as RALNONOItemData);
            }
        }

        initialized = true;
        onInventoryInitialized.Invoke();
    }

    public static void AddItem(RALNONOSlot slot, RALNONOItemData itemData)
    {
        // Only saveable items in syncing slots with a non-empty ID not yet in the save data are
        // stored, in both the map and the save data; otherwise nothing happens.
        if (itemData 
            && itemData.isSaveable 
            && slot.ShouldSyncPersistentInventory() 
            && slot.GetSlotID() != string.Empty 
            && !SaveDataManager.GetCurrentSaveData().inventoryItems.ContainsKey(slot.GetSlotID()))
        {
            instance.currentContents.Add(slot.GetSlotID(), itemData);
            SaveDataManager.GetCurrentSaveData().inventoryItems.Add(slot.GetSlotID(), itemData.resourcePath);
        }
    }

    public static void AddItem(string slotName, RALNONOItemData itemData)
    {
        if (itemData 
            && slotName != string.Empty
            && itemData.isSaveable
            && !SaveDataManager.GetCurrentSaveData().inventoryItems.ContainsKey(slotName))
        {
            instance.currentContents.Add(slotName, itemData);
            SaveDataManager.GetCurrentSaveData().inventoryItems.Add(slotName, itemData.resourcePath);
        }
    }

    public static void RemoveItemFromSlot(RALNONOSlot slot)
    {
        // Nothing changes unless the slot syncs, has an ID and that ID is in the map.
        if (slot.ShouldSyncPersistentInventory() 
            && slot.GetSlotID() != string.Empty 
            && instance.currentContents.ContainsKey(slot.GetSlotID()))
        {
            instance.currentContents.Remove(slot.GetSlotID());
            SaveDataManager.GetCurrentSaveData().inventoryItems.Remove(slot.GetSlotID());
        }
    }

    public static List<RALNONOItemData> GetItems(string tagFilter = "")
    {
        // An empty filter returns every item in a new list; otherwise only items whose tag list
        // holds exactly that tag, so "key" matches ["key", "old"] but not ["keys"].
        if (tagFilter == string.Empty)
        {
            return new List<RALNONOItemData>(instance.currentContents.Values);
        }

        List<RALNONOItemData> finalItems = new List<RALNONOItemData>();

        foreach (RALNONOItemData id in instance.currentContents.Values)
        {
            if (id.itemTags.Contains(tagFilter))
            {
                finalItems.Add(id);
            }
        }

        return finalItems;
    }

    public static Dictionary<string, RALNONOItemData> GetItemMap(string tagFilter = "")
    {
        if (tagFilter == string.Empty)
        {
            // Without a filter the inventory's own dictionary is returned rather than a copy, so a
            // caller's changes to it change the inventory.
            return instance.currentContents;
        }

        Dictionary<string, RALNONOItemData> finalItems = new Dictionary<string, RALNONOItemData>();

        foreach (KeyValuePair<string, RALNONOItemData> pair in instance.currentContents)
        {
            if (pair.Value.itemTags.Contains(tagFilter))
            {
                finalItems.Add(pair.Key, pair.Value);
            }
        }

        return finalItems;
    }

    public static RALNONOItemData GetItemData(string slotID)
    {
        if (instance.currentContents.ContainsKey(slotID))
        {
            return instance.currentContents[slotID];
        }

        return null;
    }

    public static bool IsInitialized()
    {
        return initialized;
    }
}
