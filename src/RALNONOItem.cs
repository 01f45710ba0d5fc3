using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider2D))]
[RequireComponent(typeof(Rigidbody2D))]
[ExecuteInEditMode]
public class RALNONOItem : RALNONODraggable
{
    /// <summary>
    /// Fired with no arguments when any item starts a drag or finishes a drop; listeners cannot
    /// tell which item it was from the event alone.
    /// </summary>
    public static UnityEvent onItemPickedUp = new UnityEvent();
    public static UnityEvent onItemDropped = new UnityEvent();

    [SerializeField]
    private RALNONOItemData itemData;
    private RALNONOSlot curNearestSlot;
    private RALNONOSlot currentSlot;
    private Vector3 startScale;
    private Vector3 dragScale;
    private float startWorldZPos;
    private float dragScaleMult = 1.2f;
    private float scaleSpeed = 10;
    private float lerpSpeed = 25;
    private GameObject childPrefab;
    public BoxCollider2D boxCollider;
    private Rigidbody2D rigidBody;
    private bool initialized = false;

    public UnityEngine.SpriteRenderer[] childSprites;
    /// <summary>
    /// Only one item may be dragged at a time across all instances; touches on other items are
    /// ignored while this is set.
    /// </summary>
    private static RALNONOItem itemBeingDragged;

    public RALNONOItemInitializedEvent onInitialized = new RALNONOItemInitializedEvent();

    private List<RALNONOSlot> curPotentialSlots = new List<RALNONOSlot>();

    private Bounds lastValidBounds;

    /// <summary>
    /// Start runs from Awake so that items created at runtime have their components ready before
    /// the caller uses them; the initialized flag keeps the second Unity Start call from repeating
    /// setup.
    /// </summary>
    protected void Awake()
    {
        Start();
    }

    protected void Start()
    {
        // Items that already sit in a slot are skipped, as are items that Initialize has already
        // set up.
        if (!initialized && !currentSlot)
        {
            SetupComponents(itemData);
            initialized = true;
        }
    }

    protected void Update()
    {
        // Cache the last known "valid" bounds - some items get deleted when they are not held by a slot,
        // but it would be useful to know its previous bounds when it is deleted so the particle system
        // can emit where the item previously was.
        if (boxCollider && boxCollider.isActiveAndEnabled)
        {
            // Bounds are only read while the object is active, so it is switched on briefly and
            // then restored to how it was.
            bool prevActiveInHirarchy = gameObject.activeInHierarchy;
            gameObject.SetActive(true);
            lastValidBounds = boxCollider.bounds;
            gameObject.SetActive(prevActiveInHirarchy);
        }
    }

    public void SetItemGlobalScale(Vector3 inScale)
    {
        bool prevActiveSelf = gameObject.activeSelf;
        gameObject.SetActive(true);
        RALNONOMath.SetGlobalScale(transform, inScale);
        // The collider is enabled briefly because a disabled collider does not report up-to-date
        // bounds.
        bool prevPhysicsStatus = boxCollider.enabled;
        boxCollider.enabled = true;
        lastValidBounds = boxCollider.bounds;
        boxCollider.enabled = prevPhysicsStatus;
        gameObject.SetActive(prevActiveSelf);
    }

    #region Initialization

    /// <summary>
    /// The parameter is not read; the drag scale comes from the serialized itemData field. A null
    /// itemData gives a drag scale of 1.2 on every axis.
    /// </summary>
    private void SetupComponents(RALNONOItemData id = null)
    {
        RegisterForTouchNotifs();
        boxCollider = GetComponent<BoxCollider2D>();

        bool prevActiveSelf = gameObject.activeSelf;
        gameObject.SetActive(true);
        lastValidBounds = boxCollider.bounds;
        gameObject.SetActive(prevActiveSelf);

        rigidBody = GetComponent<Rigidbody2D>();
        startScale = transform.localScale;

        if (itemData)
        {
            // For example, a default scale of (2, 2, 1) gives a drag scale of (2.4, 2.4, 1.2).
            dragScale = itemData.defaultScale * dragScaleMult;
        } 
        else
        {
            dragScale = Vector3.one * dragScaleMult;
        }
        // The item is lifted 10 units toward the camera from this z while dragged, and it returns
        // here when dropped outside any slot.
        startWorldZPos = transform.position.z;
    }

    /// <summary>
    /// SetupComponents runs before SetItemData because the collider it fetches is resized around
    /// the new child sprite.
    /// </summary>
    public void Initialize(RALNONOItemData id, bool isOnFileLoad = false)
    {
        SetupComponents(id);
        SetItemData(id);
        initialized = true;
        onInitialized.Invoke(this, isOnFileLoad);
    }

    public bool IsInitialized()
    {
        return initialized;
    }

    public void SetItemData(RALNONOItemData id)
    {
        itemData = id;

        // The old child is switched off first, since Destroy only takes effect at the end of the
        // frame and the sprites below are gathered at once.
        if (childPrefab)
        {
            childPrefab.SetActive(false);
            Destroy(childPrefab);
        }

        // A prefab without a SpriteRenderer leaves childSprites empty, and the collider resize
        // would then throw.
        if (id.itemPrefab)
        {
            childPrefab = Instantiate(id.itemPrefab, transform);
            childSprites = GetComponentsInChildren<SpriteRenderer>();

            RALNONOMath.ScaleColliderAroundSprite(boxCollider, childSprites[0]);
        }
    }
    #endregion

    #region Closeup View

    public void ShowCloseupView()
    {
        // The closeup only opens if at least one side has a sprite.
        if (!(itemData.frontCloseup == null && itemData.backCloseup == null))
        {
            RALNONOItemCloseupView.DisplayItem(itemData);
        }
    }

    #endregion

    #region Update Behavior

    public override void OnTouchBegin()
    {
    }

    public override void OnTap()
    {
        base.OnTap();

        ShowCloseupView();
    }

    /// <summary>
    /// A drag starts on the first continued touch rather than on touch begin, so a quick tap
    /// reaches OnTap without lifting the item.
    /// </summary>
    public override void OnTouchContinue()
    {
        base.OnTouchContinue();

        // drag logic: spawn a coroutine to do the update logic in a frame loop,
        // as long as the item is being touched.
        if (isDraggable && itemBeingDragged == null)
        {
            // call base class first
            base.OnTouchBegin();

            foreach (SpriteRenderer sr in childSprites)
            {
                sr.sortingLayerName = "ItemDragLayer";
            }

            StartCoroutine(BeingDraggedBehavior_Coroutine());

            itemBeingDragged = this;
            RALNONOLerpTools.LerpScale_Global(transform, transform.lossyScale, dragScale, scaleSpeed);
            // Moving to a lower z lifts the item above the scene while it is dragged.
            transform.position = new Vector3(transform.position.x, transform.position.y, startWorldZPos-10.0f);
            onItemPickedUp.Invoke();
        }
    }

    public override void OnTouchEnd()
    {
        // skip all this logic if the dragged item is not this one.
        if (itemBeingDragged == this)
        {
            // base first
            base.OnTouchEnd();

            // return item to normal scale
            RALNONOLerpTools.LerpScale_Global(transform, dragScale, startScale, scaleSpeed);

            // * * * * from here on out, we can assume that we're using fixed sprite size scaling.

            RALNONOSlot nearestSlot = FindNearestCompatibleSlot();
            // The next drag gathers its slots afresh, since the slots left during the snap below are
            // not seen leaving.
            curPotentialSlots.Clear();

            // The nearest slot comes from the trigger overlaps gathered during the drag, so a drop
            // only snaps to a compatible slot that the collider is touching.
            if (nearestSlot)
            {
                StartCoroutine(SnapToSlot_Coroutine(nearestSlot));
            }
            else
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, startWorldZPos);

                // If there is no new slot, an item that was already in a slot slides back to it at
                // double speed.
                if (currentSlot)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y, currentSlot.transform.position.z - currentSlot.GetItemDistAboveSlot());
                    StartCoroutine(RALNONOLerpTools.instance.Lerp_Coroutine_World(transform, transform.position, new Vector3(currentSlot.transform.position.x, currentSlot.transform.position.y, transform.position.z), lerpSpeed * 2.0f));
                    StartCoroutine(RALNONOLerpTools.instance.LerpScale_Global_Coroutine(transform, transform.lossyScale, currentSlot.GetItemInSlotScale(this), scaleSpeed));
                }
            }

            foreach (SpriteRenderer sr in childSprites)
            {
                sr.sortingLayerName = "Default";
            }

            onItemDropped.Invoke();
            // This is cleared only after all the drop work is done, so another item cannot start a
            // drag partway through a drop.
            itemBeingDragged = null;
        }
    }

    // * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * 

    private RALNONOSlot FindNearestCompatibleSlot()
    {
        RALNONOSlot nearestSlot = null;
        float nearestDist = float.MaxValue;

        foreach (RALNONOSlot potentialSlot in curPotentialSlots)
        {
            // Distance is measured on x and y only, so the lifted drag z does not affect which
            // slot is chosen.
            float dist = Vector2.Distance(transform.position, potentialSlot.transform.position);

            if (dist < nearestDist)
            {
                nearestSlot = potentialSlot;
                nearestDist = dist;
            }
        }

        return nearestSlot;
    }

    private IEnumerator BeingDraggedBehavior_Coroutine()
    {
        while (beingTouched)
        {
            UpdateSlotHighlight();

            yield return null;
        }
    }

    private IEnumerator SnapToSlot_Coroutine(RALNONOSlot slot)
    {
        // remove item from previous slot, if it existed.
        if (currentSlot)
        {
            // The item is unparented and the old slot cleared first, so the old slot does not keep
            // a reference while the item moves.
            transform.SetParent(null);
            currentSlot.SetItem(null);
        }

        StartCoroutine(RALNONOLerpTools.instance.LerpScale_Global_Coroutine(transform, transform.lossyScale, slot.GetItemInSlotScale(this), scaleSpeed));

        // match z-pos of destination+distAboveSlot
        transform.position = new Vector3(transform.position.x, transform.position.y, slot.transform.position.z - slot.GetItemDistAboveSlot());

        // lerp to slot's x,y while keeping curZ
        yield return RALNONOLerpTools.instance.Lerp_Coroutine_World(transform, transform.position, new Vector3(slot.transform.position.x, slot.transform.position.y, transform.position.z), lerpSpeed);

        slot.SetHighlightActive(false);

        // finish by setting slot stuff
        slot.SetItem(this);

        yield return null;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        RALNONOSlot slot = collision.gameObject.GetComponent<RALNONOSlot>();
        // Slots are only gathered while this item is the one being dragged; an incompatible slot
        // is never added, so it never lights up.
        if (slot && itemBeingDragged == this && !curPotentialSlots.Contains(slot) && slot.IsItemCompatible(this))
        {
            curPotentialSlots.Add(slot);
            UpdateSlotHighlight();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        RALNONOSlot slot = collision.gameObject.GetComponent<RALNONOSlot>();
        // Leaving a slot that was never added is ignored.
        if (slot && itemBeingDragged == this && curPotentialSlots.Contains(slot))
        {
            curPotentialSlots.Remove(slot);
            UpdateSlotHighlight();
        }
    }

    /// <summary>
    /// The previous highlight is turned off first so that at most one slot is lit at a time.
    /// </summary>
    private void UpdateSlotHighlight()
    {
        // clear out old body first
        if (curNearestSlot)
        {
            curNearestSlot.SetHighlightActive(false);
        }

        curNearestSlot = FindNearestCompatibleSlot();

        // wasn't sure whether to use C#'s implicit bool operator for nulls or side effect potential after it's destroyed.
        if (curNearestSlot)
        {
            curNearestSlot.SetHighlightActive(true);
        }
    }
    #endregion

    #region Getters & Setters

    public RALNONOItemData GetItemData() { return itemData; }
    public void SetCurrentSlot(RALNONOSlot slot) { currentSlot = slot; }

    public void SetInteractable(bool b)
    {
        if (b)
        {
            RegisterForTouchNotifs();
        }
        else
        {
            DeregisterFromTouchNotifs();
        }

        isDraggable = b;

        // if we are trying to disable the item, check if Box Collider is still enabled.
        // if we update the last valid bounds at this point, the bounds of the box collider is no longer accurate.
        // thus, we will only attempt to update it if it is currently valid and is being disabled.
        if (boxCollider.enabled && !b)
        {
            bool prevActiveSelf = gameObject.activeSelf;
            gameObject.SetActive(true);
            lastValidBounds = boxCollider.bounds;
            gameObject.SetActive(prevActiveSelf);
        }

        boxCollider.enabled = b;
    }

    public static RALNONOItem GetItemBeingDragged() { return itemBeingDragged; }

    public Sprite GetItemPrefabSprite()
    {
        if (childPrefab)
        {
            SpriteRenderer sr = childPrefab.GetComponentInChildren<SpriteRenderer>();

            if (sr)
            {
                return sr.sprite;
            }
        }

        return null;
    }

    public Rigidbody2D GetRigidBody() { return rigidBody; }
    public RALNONOSlot GetCurrentSlot() { return currentSlot; }

    public Bounds GetLastValidBounds() 
    {
        // Zero extents mean no bounds were ever cached.
        if (lastValidBounds.extents.magnitude == 0) 
        {
            Debug.Log("asdfasdf");
        }
        return lastValidBounds; 
    }

    #endregion
}
