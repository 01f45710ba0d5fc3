/*
 * Holds a list of item-pair interactions set in the inspector, kept in one instance across scene
 * loads, and answers which interaction two item types have. Both lookups treat the pair as
 * unordered and take the first matching entry in list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class RALNONOItemInteractions : MonoBehaviour
{
    private static RALNONOItemInteractions instance;

    [SerializeField]
    private List<RALNONOItemInteractData> itemInteractions;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public static RALNONOItemInteractData FindItemInteraction(RALNONOItemData firstItem, RALNONOItemData secondItem)
    {
        foreach (RALNONOItemInteractData itInter in instance.itemInteractions)
        {
            // A pair matches in either order, so asking for (A, B) also finds an entry listed as
            // (B, A).
            if ((itInter.firstItem == firstItem && itInter.secondItem == secondItem)
                || (itInter.secondItem == firstItem && itInter.firstItem == secondItem))
            {
                return itInter;
            }
        }
        // With no match, the interaction type's default value is returned.
        return default;
    }

    public static bool ItemInteractionExists(RALNONOItemData firstItem, RALNONOItemData secondItem)
    {
        foreach (RALNONOItemInteractData itInter in instance.itemInteractions)
        {
            if ((itInter.firstItem == firstItem && itInter.secondItem == secondItem)
                || (itInter.secondItem == firstItem && itInter.firstItem == secondItem))
            {
                return true;
            }
        }
        return false;
    }
}
