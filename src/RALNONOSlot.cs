/*
 * Holds at most one draggable item and keeps it in step with the persistent inventory. Once the
 * inventory is ready, it fills itself from a serialized item or from the inventory entry for its
 * slot ID. It listens to global pick-up and drop events to show a silhouette of a compatible
 * dragged item. Placing an item snaps and scales it to the collider and resolves any combine or
 * custom action with the item it replaces. It then records the change unless loading and applies
 * the slot's own per-item rules, such as locking or destroying.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class RALNONOSlot : MonoBehaviour
{
    /// <summary>
    /// Key passed to the persistent inventory when this slot is filled at initialization.
    /// </summary>
    [SerializeField, Tooltip("Slots with a Slot ID set will have their current item saved out.")]
    private string slotID;

    [SerializeField]
    private SpriteRenderer highlightSpr;
    [SerializeField]
    private SpriteRenderer bgSpr;
    [SerializeField]
    private SpriteRenderer silhouetteSpr;
    [SerializeField]
    private SpriteRenderer silhouetteHighlightSpr;

    [SerializeField]
    private bool disableSlotSprite;
    [SerializeField]
    private bool disableHighlightSprite;
    [SerializeField]
    private bool disableSilhouetteSprite;

    /// <summary>
    /// Only the magnitude is used, as an offset along the spawned item's negative z.
    /// </summary>
    [SerializeField]
    private float itemDistAboveSlot;
    [SerializeField, Tooltip("If true, this slot will initialize its current contents from the persistent RALNONOInventory.")]
    private bool initFromPersistentInventory = true;
    [SerializeField, Tooltip("If true, this slot will update the persistent RALNONOInventory when its contents change.")]
    private bool syncPersistentInventory = true;
    [SerializeField]
    private List<string> acceptedTags = new List<string>();

    /// <summary>
    /// A serialized item here takes precedence over the persistent inventory entry during
    /// Initialize.
    /// </summary>
    [SerializeField]
    private RALNONOItem currentItem;

    private BoxCollider2D boxCollider;

    private bool isInitialized = false;

    [SerializeField]
    private List<RALNONOItemSlotInteractData> itemInteractions = new List<RALNONOItemSlotInteractData>();
    public UnityEvent onItemPlaced = new UnityEvent();

    private void Start() 
	{
        boxCollider = GetComponent<BoxCollider2D>();

        // Subscribe to the inventory initialized event if it hasn't happened yet.
        if (RALNONOPersistentInventory.IsInitialized())
			Initialize();
		else
			RALNONOPersistentInventory.onInventoryInitialized.AddListener(Initialize);

        // These global listeners are removed in OnDestroy; every slot reacts to every pick-up and
        // drop.
        RALNONOItem.onItemPickedUp.AddListener(OnItemPickedUp);
        RALNONOItem.onItemDropped.AddListener(OnItemDropped);
    }

    private void OnDestroy()
    {
        RALNONOPersistentInventory.onInventoryInitialized.RemoveListener(Initialize);
        RALNONOItem.onItemPickedUp.RemoveListener(OnItemPickedUp);
        RALNONOItem.onItemDropped.RemoveListener(OnItemDropped);
    }

    public void Initialize() 
    {
        // Fetched again because Initialize may run before Start, and SetItem needs the collider to
        // compute the fit scale.
        boxCollider = GetComponent<BoxCollider2D>();

        if (!isInitialized) 
        {
            if (currentItem)
            {
                // Passing true to SetItem keeps this restore from being written back to the
                // inventory as a new entry.
                currentItem.Initialize(currentItem.GetItemData(), true);
                SetItem(currentItem, true);
            }
            else if (initFromPersistentInventory)
				SetItemFromItemData(RALNONOPersistentInventory.GetItemData(slotID));

            // These sprites are hidden only once, here; SetHighlightActive checks
            // disableHighlightSprite on its own.
            if (disableSlotSprite)
                bgSpr.gameObject.SetActive(false);
            if (disableHighlightSprite)
                highlightSpr.gameObject.SetActive(false);

            isInitialized = true;
        }
    }

    private void Update() 
    {
        // While the transform reports a change and its item isn't the one being dragged, the item
        // is refitted to the collider each frame.
        if (transform.hasChanged && currentItem != null) 
        {
            if (RALNONOItem.GetItemBeingDragged() != currentItem)
                currentItem.SetItemGlobalScale(GetItemInSlotScale(currentItem));
        }
    }

    public RALNONOItem SetItemFromItemData(string itemDataName) 
    {
        // Look it up in Resources by name.
        var itemData = Resources.Load<RALNONOItemData>(itemDataName);

        // The name is tried first as a path from the Resources root, then under the ItemData
        // folder; null is returned if neither loads.
        if (itemData)
            return SetItemFromItemData(itemData);

        // Try to find it in the RALNONO ItemData Prefab dir.
        itemData = Resources.Load<RALNONOItemData>("ItemData/" + itemDataName);

        if (itemData)
            return SetItemFromItemData(itemData);
		else
            return null;
    }

    public RALNONOItem SetItemFromItemData(RALNONOItemData itemData) 
    {
        if (itemData) 
        {
            // If item doesn't exist, instantiate item prefab from item data and update slot.
            var itemPrefab = Instantiate(Resources.Load<GameObject>("RALNONO/Prefabs/RALNONOItem_Empty"), transform);
			itemPrefab.transform.position = transform.position;
			// Translate uses the item's local axes, and an offset of 0.5 or -0.5 moves it the same
			// distance along negative z.
			itemPrefab.transform.Translate(0, 0, -1.0f * Mathf.Abs(itemDistAboveSlot));

			if (itemData.itemName != string.Empty)
				itemPrefab.name = "Item_" + itemData.itemName;
				
            var item = itemPrefab.GetComponent<RALNONOItem>();
            item.Initialize(itemData, true);
            // isOnFileLoad is true here, so items built from data aren't added to the inventory by
            // SetItem and skip the custom and destroy steps of ExecuteItemInteractions.
            SetItem(item, true);
			
			return item;
        }
		else
		    return null;
    }

    /// <summary>
    /// Current item is removed from the slot and destroyed. Use SetItem with a null parameter if you want more control.
    /// </summary>
    public void DestroyItem()
    {
        if (currentItem)
            Destroy(currentItem.gameObject);
        SetItem(null);
    }

    public void SetItem(RALNONOItem item, bool isOnFileLoad = false) 
    {
        // Replacing an occupant with a different item first resolves their pair interaction.
        // Clearing with null keeps default interaction data, and setting the same item again skips
        // this block.
        if (currentItem && currentItem != item) 
        {
            var interactionData = new RALNONOItemInteractData();

            if (item)
                interactionData = RALNONOItemInteractions.FindItemInteraction(currentItem.GetItemData(), item.GetItemData());

            if (interactionData.customActions != null) 
            {
                foreach (var action in interactionData.customActions)
                    action.Invoke();
            }

            // On a combine, the incoming item takes the result data and the old occupant is
            // destroyed, so one item remains.
            if (interactionData.combineResultItem) 
            {
                item.SetItemData(interactionData.combineResultItem);

                if (!isOnFileLoad)
                    RALNONOPersistentInventory.RemoveItemFromSlot(this);

                Destroy(currentItem.gameObject);
            }
            else if (!isOnFileLoad)
				RALNONOPersistentInventory.RemoveItemFromSlot(this);
        }

        currentItem = item;

        // Clearing with null removes the inventory record even during a file load.
        if (item) 
        {
            // Set parent, position, scale, and sprite.
            item.transform.position = new Vector3(transform.position.x, transform.position.y, item.transform.position.z);
            item.transform.SetParent(transform);
            currentItem.SetItemGlobalScale(GetItemInSlotScale(currentItem));
            item.SetCurrentSlot(this);

			if (!isOnFileLoad)
				RALNONOPersistentInventory.AddItem(this, item.GetItemData());

            // Slot rules need the item's data ready, so an uninitialized item defers them to its
            // onInitialized event.
            if (item.IsInitialized()) {
                ExecuteItemInteractions(item, isOnFileLoad);
            } else {
                item.onInitialized.AddListener(ExecuteItemInteractions);
            }

            onItemPlaced.Invoke();
        }
        else
            RALNONOPersistentInventory.RemoveItemFromSlot(this);
    }

    public RALNONOItem GetItem() 
    {
        return currentItem;
    }

    private void ExecuteItemInteractions(RALNONOItem item, bool isOnFileLoad) 
    {
        if (currentItem) 
        {
            var interactions = FindItemInteraction(currentItem.GetItemData());

            // Locking applies even on file load, so a restored item stays fixed; the remaining
            // effects run only on live placement.
            if (interactions.lockItem)
                currentItem.SetInteractable(false);

            if (!isOnFileLoad) 
            {
                if (interactions.customActions != null)
                    interactions.customActions.Invoke();

                // The inventory record and reference are cleared before destroying, so the slot
                // reads as empty at once; destroySlot removes the item too.
                if (interactions.destroySlot || interactions.destroyItem) 
                {
                    RALNONOPersistentInventory.RemoveItemFromSlot(this);
                    currentItem = null;
                    Destroy(item.gameObject);
                }

                if (interactions.destroySlot)
                    Destroy(gameObject);
            }
        }
    }

    private RALNONOItemSlotInteractData FindItemInteraction(RALNONOItemData inItemData) 
    {
        // The first matching entry in list order wins: exact data, an entry with no data acting as
        // a wildcard, or a non-empty tag the item carries. A wildcard placed early shadows later
        // specific entries.
        foreach (var interaction in itemInteractions) 
        {
            if (interaction.itemData == inItemData || 
                interaction.itemData == null || 
                (interaction.itemTag != string.Empty && inItemData.itemTags.Contains(interaction.itemTag))) 
            {
                return interaction;
            }
        }

        return new RALNONOItemSlotInteractData();
    }

    public bool IsItemCompatible(RALNONOItem item) 
    {
        // Every item is compatible with slots that don't accept any tagged item.
        if (acceptedTags.Count == 0) 
        {
            // But only if the item isn't already in the slot.
            if (currentItem)
                return RALNONOItemInteractions.ItemInteractionExists(item.GetItemData(), currentItem.GetItemData());
			else
                return true;
        }

        // Otherwise, check if there's at least one item tag that is compatible with the slot.
        foreach (var tag in item.GetItemData().itemTags) 
        {
            // e.g. accepted tags [food] and item tags [fruit, food] match on food; an occupied
            // slot still needs a pair interaction between the dragged and current items.
            if (acceptedTags.Contains(tag)) 
            {
                // But only if the item isn't already in the slot.
                if (currentItem)
                    return RALNONOItemInteractions.ItemInteractionExists(item.GetItemData(), currentItem.GetItemData());
				else
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Delegate for RALNONOItem.onItemPickedUp
    /// </summary>
    private void OnItemPickedUp() 
    {
        var curItem = RALNONOItem.GetItemBeingDragged();

        // The silhouette shows at twice the fit scale; only the plain silhouette is activated
        // here, while its highlight copy waits for SetHighlightActive.
        if (IsItemCompatible(curItem) && !disableSilhouetteSprite)
        {
            silhouetteSpr.sprite = curItem.GetItemPrefabSprite();
            silhouetteHighlightSpr.sprite = curItem.GetItemPrefabSprite();

            var scale = GetItemInSlotScale(curItem);
            RALNONOMath.SetGlobalScale(silhouetteSpr.transform, scale * 2);
            RALNONOMath.SetGlobalScale(silhouetteHighlightSpr.transform, scale * 2);

            silhouetteSpr.gameObject.SetActive(true);
        }
    }

    private void OnItemDropped() 
    {
        silhouetteSpr.gameObject.SetActive(false);
    }

    /// <summary>
    /// Needs boxCollider, which is set from Start on.
    /// </summary>
    public Vector3 GetItemInSlotScale(RALNONOItem item) 
    {
        // The fit comes from the collider's world bounds, the item's last valid bounds and its
        // current world scale.
        return RALNONOMath.GetScaleToFit(boxCollider.bounds, item.GetLastValidBounds(), item.transform.lossyScale);
    }

    public void SetHighlightActive(bool b)
    {
        if (!disableHighlightSprite) 
        {
            // While the silhouette sprite is up, do not use the normal highlight sprite.
            var spriteToHighlight = highlightSpr;

            // The choice follows the disableSilhouetteSprite setting, not whether a silhouette is
            // currently showing.
            if (!disableSilhouetteSprite)
                spriteToHighlight = silhouetteHighlightSpr;

            spriteToHighlight.gameObject.SetActive(b);
        }
    }

    public bool IsEmpty() 
    {
        return currentItem == null;
    }

    public string GetSlotID() 
    {
        return slotID;
    }

    public float GetItemDistAboveSlot()
    {
        return itemDistAboveSlot;
    }

    public bool AcceptsTag(string tag) 
    {
        return acceptedTags.Contains(tag);
    }

    public bool ShouldSyncPersistentInventory() 
    {
        return syncPersistentInventory;
    }
}
