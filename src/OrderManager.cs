/*
 * Schedules phone-call orders. Orders enter queuedOrders through AddOrderToQueue or
 * AddWaitingOrder, and on each unpaused frame Update tries to place the order at the head of that
 * queue. An order is placed only when its caller and recipient are both FREE in talkerStates and
 * the display has an empty slot pair; in arcade mode the active count must also be below the
 * wave's maxConcurrentCalls. Placement runs as a coroutine that rings the phone, marks both
 * characters OCCUPIED, records the order as active and, after a delay, spawns its dot. ClearOrder
 * undoes the occupancy and the display state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class OrderManager : MonoBehaviour {
  public float orderInterval = 5.0f;
  public float timeBetweenRingAndSpawn = 1.5f;

  Queue<Order> upcomingOrders;
  Queue<Order> queuedOrders;
  List<Order> activeOrders;
  private List<Order> failedOrders;
  private List<Order> successfulOrders;

  private LevelManager levelManager;
  AudioClip phoneRingClip;

  public Text debugText;
  public DotSpawner dotSpawner;
  public CharacterEnum[] charactersInLevel;
  /// <summary>
  /// Holds the availability of each character. Its keys come only from charactersInLevel, so
  /// looking up any other character throws KeyNotFoundException.
  /// </summary>
  Dictionary<CharacterEnum, AvailabilityState> talkerStates;

  private OrderDisplayManager orderDisplayManager;

  public bool haveLost;

  public TutorialFirstCall tutorialFirstCall;
  public TutorialDistortion tutorialDistortion;

  private void Start() {
    levelManager = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>();
    phoneRingClip = SoundClipManager.GetSoundClip("PhoneRing");
    upcomingOrders = new Queue<Order>();
    queuedOrders = new Queue<Order>();
    failedOrders = new List<Order>();
    successfulOrders = new List<Order>();
    activeOrders = new List<Order>();
    // Dictionary.Add throws if the same character appears twice in charactersInLevel.
    InitOccupiedDicts();
    // The OrderDisplayManager must be on the same GameObject as this component.
    orderDisplayManager = gameObject.GetComponent<OrderDisplayManager>();
  }
  
  private void Update() {
    if (GameManager.IsLevelPaused() == false) {
      PlaceNextQueuedOrder();
    }
  }

  public void AddOrderToQueue(Order order) {
    queuedOrders.Enqueue(order);
  }

  /// <summary>
  /// Moves one order from upcomingOrders into the placement queue, and does nothing when none
  /// remain.
  /// </summary>
  private void AddWaitingOrder() {
    if (upcomingOrders.Count == 0) {
      Debug.Log("order list empty, not adding any more waiting orders");
      return;
    }

    queuedOrders.Enqueue(upcomingOrders.Dequeue());
  }

  private void InitOccupiedDicts() {
    talkerStates = new Dictionary<CharacterEnum, AvailabilityState>();
    foreach (CharacterEnum ch in charactersInLevel) {
      talkerStates.Add(ch, AvailabilityState.FREE);
    }
  }

  public void ClearQueuedOrders() {
    upcomingOrders.Clear();
    queuedOrders.Clear();
  }

  public void PlaceNextQueuedOrder() {
    if (queuedOrders.Count == 0) {
      return;
    }
    // Only the head of the queue is checked, so an order whose characters are busy holds back
    // every order behind it.
    bool shouldPlace = (QueuedOrderCharactersAvailable()) && orderDisplayManager.HasOpenPanel();
    if (shouldPlace && levelManager.IsArcadeMode()) {
      // For example, with maxConcurrentCalls at 3 and 3 active orders, placement waits until
      // ClearOrder removes one.
      shouldPlace = activeOrders.Count < levelManager.GetArcadeWaveData().maxConcurrentCalls;
    }
    if (shouldPlace) {
      // The order is dequeued at once, and its characters are marked occupied before the coroutine
      // first yields, so the next frame considers the following order.
      StartCoroutine(PlaceOrder(queuedOrders.Dequeue()));
    }
  }

  /// <summary>
  /// Peek needs a non-empty queue; PlaceNextQueuedOrder checks for that before calling.
  /// </summary>
  public bool QueuedOrderCharactersAvailable() {
    if (talkerStates[queuedOrders.Peek().caller] == AvailabilityState.FREE &&
        talkerStates[queuedOrders.Peek().recipient] == AvailabilityState.FREE) {
      return true;
    }
    return false;
  }

  /// <summary>
  /// Frees both characters, clears the slot pair showing the order and drops it from the active
  /// list, which lets PlaceNextQueuedOrder place another order.
  /// </summary>
  public void ClearOrder(Order order) {
    talkerStates[order.caller] = AvailabilityState.FREE;
    talkerStates[order.recipient] = AvailabilityState.FREE;
    orderDisplayManager.ClearOrder(order);
    this.RemoveOrderFromActiveOrdersList(order);
  }

  private IEnumerator PlaceOrder(Order ord) {
    SoundEffectPlayer.PlaySound(phoneRingClip, 0.5f, false, 1f, 1f);
    CharacterSlotPair orderCSP = orderDisplayManager.SetOrder(ord);

    if (orderCSP == null) {
      Debug.Log("Problem: new order's CSP was null!");
      yield return null;
    }

    // Marking both characters before the delay stops them being placed in a second order while
    // this one waits to spawn.
    talkerStates[ord.caller] = AvailabilityState.OCCUPIED;
    talkerStates[ord.recipient] = AvailabilityState.OCCUPIED;
    ord.curState = OrderState.ACTIVE;
    this.PutOrderInActiveOrdersList(ord);
    // The delay between the ring and the spawn scales with the global speed multiplier; for
    // example, 1.5 s times 2 waits 3 s.
    yield return RALNONOTime.WaitForSeconds_FramerateIndependent(
      timeBetweenRingAndSpawn * GlobalGameSettings.gameSpeedMultiplier, true, true);
    // Holds the spawn until the level is unpaused, checking every 0.01 s.
    while (GameManager.IsLevelPaused() == true) {
      yield return new WaitForSeconds(0.01f);
    }

    dotSpawner.SpawnDot(orderCSP);
    yield return null;
  }

  /// <summary>
  /// The result follows the dictionary's enumeration order.
  /// </summary>
  public List<CharacterEnum> GetFreeCharacters() {
    List<CharacterEnum> freeChars = new List<CharacterEnum>();
    foreach (KeyValuePair<CharacterEnum, AvailabilityState> pair in talkerStates) {
      if (pair.Value == AvailabilityState.FREE) {
        freeChars.Add(pair.Key);
      }
    }
    return freeChars;
  }

  private bool OrderIsBasicCall(Order order) {
    return order.distortionLevel == 0;
  }

  private void PutOrderInActiveOrdersList(Order ord) {
    this.activeOrders.Add(ord);
  }

  private void RemoveOrderFromActiveOrdersList(Order ord) {
    this.activeOrders.Remove(ord);
  }

  public void AddOrderToSuccessfulList(Order ord) {
    this.successfulOrders.Add(ord);
  }

  public void AddOrderToFailedList(Order ord) {
    this.failedOrders.Add(ord);
  }

  /// <summary>
  /// Hands out the live queue rather than a copy, so any change the caller makes affects placement.
  /// </summary>
  public void GetQueuedOrders(out Queue<Order> output) {
    output = queuedOrders;
  }

  public int GetActiveOrderCount() {
    return activeOrders.Count;
  }

  public List<CharacterSlotPair> GetCharacterSlotPairs() {
    return orderDisplayManager.characterSlotPairs;
  }
}
