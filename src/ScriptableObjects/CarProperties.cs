/*
 * Holds per-car settings as a Unity asset: type, access, purchase and rent prices, upgrade prices
 * per component, and color schemes. Each read of a prefab property loads it from Resources by the
 * type's name, from a garage or a track folder. GetComponentList turns the upgrade price entries
 * into component values.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace ScriptableObjects
{
    [Serializable]
    public class CarProperties:ScriptableObject
    {
        public CarsEnum type;
        public VehicleAccess access;
        public int price;
        public int RentPrice;
        private const int componentsTotal = 4;
        
        [ArrayElementTitle("CarComponent")]
        public List<VehicleUpgradePrices> ComponentsPrices = new List<VehicleUpgradePrices>();
        public ColorScheme[] colors;
        
        /// <summary>
        /// Resources.Load runs on every read, and the as-cast gives null if nothing is found at
        /// that path or the asset is not a GameObject.
        /// </summary>
        public GameObject garagePrefab => Resources.Load("Cars/Garage/" + type) as GameObject;
        public GameObject trackPrefab => Resources.Load("Cars/Track/" + type) as GameObject;

        public List<CarComponentsEnum> GetComponentList()
        {
            // Returns an empty list when no prices are set.
            if(ComponentsPrices == null || ComponentsPrices.Count == 0)
                return new List<CarComponentsEnum>();
            // Keeps the order of ComponentsPrices, including any repeated components.
            List<CarComponentsEnum> list = new List<CarComponentsEnum>();
            for (int i = 0; i < ComponentsPrices.Count; i++)
            {
                list.Add(ComponentsPrices[i].CarComponent);
            }

            return list;
        }

        [Serializable]
        public struct ColorScheme
        {
            [HideLabel, HorizontalGroup("Colors")]
            public Color colorR;
            [HideLabel, HorizontalGroup("Colors")]
            public Color colorG;
            [HideLabel, HorizontalGroup("Colors")]
            public Color colorB;

            public ColorScheme(Color r, Color g, Color b)
            {
                colorR = r;
                colorG = g;
                colorB = b;
            }

        }

    }
}
