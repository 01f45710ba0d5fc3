/*
 * Removes its GameObject unless the given layout is in activeLayouts, and returns true when it has
 * destroyed it.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelSpecificObject : MonoBehaviour
{
	public List<LevelLayout> activeLayouts;

	public bool DestroyIfNotNeeded(LevelLayout curLayout)
	{
		if (!activeLayouts.Contains(curLayout))
		{
			Destroy(gameObject);
			return true;
		}
		return false;
	}
}
