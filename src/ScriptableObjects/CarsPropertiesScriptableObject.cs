/*
 * Asset listing car property entries; CarSpawner picks one by type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ScriptableObjects
{
    public class CarsPropertiesScriptableObject : ScriptableObject
    {
        public List<CarProperties> carProperties;
    }
}
