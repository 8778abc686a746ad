/*
 * Unity asset that only holds a list of consumable item prefabs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ScriptableObjects
{
    public class ConsumableItemsContainerScriptableObj : ScriptableObject
    {
        public List<GameObject> ItemsPerfab;
    }
}
