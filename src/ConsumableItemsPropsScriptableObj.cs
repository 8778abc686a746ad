/*
 * Asset that pairs a consumable's prefab with an integer value.
 */
using UnityEngine;

public class ConsumableItemsPropsScriptableObj : ScriptableObject
{
	public GameObject ItemTypePrefab;
	public int value;
}
