/*
 * Spawns the prefab of the item stored under this slot's ID as a child when the scene starts. If
 * the persistent inventory has not loaded yet, spawning waits for its initialized event, and the
 * listener is removed when the slot is destroyed.
 */
using UnityEngine;

public class RALNONOItemPrefabSlot : MonoBehaviour
{
    [SerializeField]
    private string slotID;

    [SerializeField]
    private bool disableSlotSprites;

    private GameObject childItemPrefab;

    private void Awake()
    {
        // With disableSlotSprites, every sprite under the slot is hidden at startup.
        SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
        if (disableSlotSprites)
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                sprites[i].gameObject.SetActive(false);
            }
        }
    }

    protected virtual void Start()
    {
        if (RALNONOPersistentInventory.IsInitialized())
        {
            Initialize();
        } 
        else
        {
            // The event can fire again on later save loads; the single-child check in
            // SpawnItemPrefab keeps a second copy from spawning.
            RALNONOPersistentInventory.onInventoryInitialized.AddListener(Initialize);
        }
    }

    private void OnDestroy()
    {
        RALNONOPersistentInventory.onInventoryInitialized.RemoveListener(Initialize);
    }

    private void Initialize()
    {
        RALNONOItemData data = RALNONOPersistentInventory.GetItemData(slotID);
                       
        if (data)
        {
            SpawnItemPrefab(data);
        }
    }

    public GameObject SpawnItemPrefab(string itemDataName)
    {
        // Looks only under the ItemData resources folder; a name that loads nothing returns null.
        RALNONOItemData data = Resources.Load<RALNONOItemData>("ItemData/" + itemDataName);

        if (data)
        {
            return SpawnItemPrefab(data);
        }

        return null;
    }

    public GameObject SpawnItemPrefab(RALNONOItemData id)
    {
        // Each slot holds at most one spawned child: with one already present, or no prefab on the
        // data, nothing is made and null is returned.
        if (!childItemPrefab && id.itemPrefab)
        {
            childItemPrefab = Instantiate(id.itemPrefab, transform);
            return childItemPrefab;
        }
        return null;
    }

    public string GetSlotID()
    {
        return slotID;
    }
}
