/*
 * Shared static colors: fully transparent black, and white at half and three-quarter alpha.
 */
using UnityEngine;

public class RALNONOColors
{
    public static Color transparent = new Color(0, 0, 0, 0);
    public static Color halfTranslucent = new Color(1, 1, 1, 0.5f);
    public static Color threeQuartersTranslucent = new Color(1, 1, 1, 0.75f);
}
