/*
 * Hands incoming orders to character slot pairs that currently have no order. A pair counts as
 * empty when its GetCurrentOrder returns null, and HasOpenPanel, GetEmptyCharacterSlotPairs and
 * SetOrder all rely on that one test. ForceShowCharacters works on a single slot by its index, and
 * ClearAllCharacterSlots works on every slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrderDisplayManager : MonoBehaviour {
  public List<CharacterSlotPair> characterSlotPairs;

  // Use this for initialization
  private void Start() { }

  private void Update() { }

  public bool HasOpenPanel() {
    return this.GetEmptyCharacterSlotPairs().Count > 0;
  }

  /// <summary>
  /// Builds a new list on each call, so callers can pick from it without changing
  /// characterSlotPairs.
  /// </summary>
  public List<CharacterSlotPair> GetEmptyCharacterSlotPairs() {
    List<CharacterSlotPair> emptyCSPs = new List<CharacterSlotPair>();
    foreach (CharacterSlotPair csp in characterSlotPairs) {
      if (csp.GetCurrentOrder() == null) {
        emptyCSPs.Add(csp);
      }
    }
    return emptyCSPs;
  }

  public CharacterSlotPair ForceShowCharacters(
      int slotIndex, CharacterEnum leftChar, CharacterEnum rightChar = CharacterEnum.NULL) {
    characterSlotPairs[slotIndex].SetCharacters(leftChar, rightChar);
    return characterSlotPairs[slotIndex];
  }

  public void ClearAllCharacterSlots() {
    for (int i = 0; i < characterSlotPairs.Count; i++) {
      characterSlotPairs[i].ClearCharacterSlots();
    }
  }

  public CharacterSlotPair SetOrder(Order order) {
    List<CharacterSlotPair> emptyCSPs = GetEmptyCharacterSlotPairs();
    if (emptyCSPs.Count > 0) {
      // Random.Range with int arguments excludes its upper bound, so with 3 empty pairs it returns
      // 0, 1 or 2.
      CharacterSlotPair slotPair = emptyCSPs[Random.Range(0, emptyCSPs.Count)];
      slotPair.SetNewOrder(order);
      return slotPair;
    }
    // Null tells the caller that no pair was free.
    return null;
  }

  public void ClearOrder(Order order) {
    foreach (CharacterSlotPair csp in characterSlotPairs) {
      // Compares by reference and clears every pair that is showing this order.
      if (csp.GetCurrentOrder() == order) {
        csp.ClearOrder();
      }
    }
  }
}
