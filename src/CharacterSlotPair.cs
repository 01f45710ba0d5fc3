using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One line of the order display: the caller's slot on the left with its hole (initialHole) and
/// the recipient's slot on the right with its hole (endHole). Holds the order placed on the line,
/// if any, and shows the two characters' portraits.
/// </summary>
public class CharacterSlotPair : MonoBehaviour
{
    public ConnectorHole initialHole;
    public ConnectorHole endHole;

    /// <summary>
    /// Each image sits on its own object, which is shown while the slot holds a character.
    /// </summary>
    public Image leftCharacterImg;
    public Image rightCharacterImg;

    private Order currentOrder;

    /// <summary>
    /// Null while the line is free.
    /// </summary>
    public Order GetCurrentOrder()
    {
        return currentOrder;
    }

    public void SetNewOrder(Order order)
    {
        currentOrder = order;
        SetCharacters(order.caller, order.recipient);
    }

    public void ClearOrder()
    {
        currentOrder = null;
        ClearCharacterSlots();
    }

    /// <summary>
    /// Shows the caller on the left and the recipient on the right; NULL or NONE leaves that slot
    /// empty.
    /// </summary>
    public void SetCharacters(CharacterEnum left, CharacterEnum right = CharacterEnum.NULL)
    {
        ShowCharacter(leftCharacterImg, left);
        ShowCharacter(rightCharacterImg, right);
    }

    public void ClearCharacterSlots()
    {
        ShowCharacter(leftCharacterImg, CharacterEnum.NULL);
        ShowCharacter(rightCharacterImg, CharacterEnum.NULL);
    }

    private void ShowCharacter(Image slotImg, CharacterEnum character)
    {
        if (character == CharacterEnum.NULL || character == CharacterEnum.NONE)
        {
            slotImg.sprite = null;
            slotImg.gameObject.SetActive(false);
        }
        else
        {
            slotImg.sprite = SpriteManager.GetCharacterPortrait(character);
            slotImg.gameObject.SetActive(true);
        }
    }
}
