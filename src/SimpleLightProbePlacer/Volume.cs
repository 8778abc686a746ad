/*
 * Serializable value type holding an origin vector and a size vector, with value equality, hashing
 * and a readable string form.
 */
using System;
using UnityEngine;

namespace SimpleLightProbePlacer
{
    [Serializable]
    public struct Volume
    {
        public Vector3 Origin => m_origin;

        public Vector3 Size => m_size;

        /// <summary>
        /// Unity serializes these private fields, while the struct exposes them only as read-only
        /// properties.
        /// </summary>
        [SerializeField] private Vector3 m_origin;
        [SerializeField] private Vector3 m_size;

        public Volume(Vector3 origin, Vector3 size)
        {
            m_origin = origin;
            m_size = size;
        }

        public static bool operator ==(Volume left, Volume right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Volume left, Volume right)
        {
            return !left.Equals(right);
        }

        public bool Equals(Volume other)
        {
            // Both vectors use Unity's Vector3 ==, which treats nearly equal vectors as equal.
            return Origin == other.Origin && Size == other.Size;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            // Null or any object that is not a Volume gives false.
            return obj is Volume && Equals((Volume)obj);
        }

        public override int GetHashCode()
        {
            // The * binds tighter than ^, so the origin hash is scaled by 397 before the XOR; this
            // makes swapped origin and size usually hash differently.
            return Origin.GetHashCode() * 397 ^ Size.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("Origin: {0}, Size: {1}", Origin, Size);
        }
    }
}
