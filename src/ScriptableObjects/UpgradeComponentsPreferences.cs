/*
 * Asset pairing each upgradeable car component with a sprite, stored as a list of UpgradeComponent
 * entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ScriptableObjects
{
    [Serializable]
    public class UpgradeComponentsPreferences : ScriptableObject
    {
        public List<UpgradeComponent> upgradeComponents;
    }

    [Serializable]
    public class UpgradeComponent
    {
        public CarComponentsEnum component;
        public Sprite            image;
    }
}
