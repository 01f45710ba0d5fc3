using System.Collections.Generic;
using UnityEngine;

/// <summary>The office items' combinations and the item close-up view.</summary>
public static class OfficeItems
{
    public static List<RALNONOItemInteractData> Interactions()
    {
        return new List<RALNONOItemInteractData>();
    }

    public static void BuildCloseupView()
    {
    }
}
