/*
 * Pairs a shader with its attribute layouts as a ScriptableObject asset and compares two
 * containers by content.
 */
using System;
using UnityEngine;

namespace Polybrush
{
    /// <summary>
    /// Container for the ScriptableObject containing the required <see cref="z_AttributeLayout"/>.
    /// </summary>
    [Serializable]
    public class z_AttributeLayoutContainer : ScriptableObject, IEquatable<z_AttributeLayoutContainer>
    {
        /// <summary>
        /// Reference to the current Shader.
        /// </summary>
        public Shader shader;

        public z_AttributeLayout[] attributes;

        /// <summary>
        /// ScriptableObjects are made through CreateInstance rather than a constructor. The array
        /// reference is stored as passed.
        /// </summary>
        public static z_AttributeLayoutContainer Create(Shader shader, z_AttributeLayout[] attributes)
        {
            z_AttributeLayoutContainer c = CreateInstance<z_AttributeLayoutContainer>();

            c.shader = shader;
            c.attributes = attributes;

            return c;
        }

        public bool Equals(z_AttributeLayoutContainer other)
        {
            if (shader != other.shader)
                return false;

            // A null array counts as empty, so null and a zero-length array compare equal.
            int attributesLength = attributes == null ? 0 : attributes.Length;

            int otherAttributesLength = other.attributes == null ? 0 : other.attributes.Length;

            if (attributesLength != otherAttributesLength)
                return false;

            // Layouts are compared element by element in order, so the same layouts in another
            // order are not equal.
            for (int i = 0; i < attributesLength; i++)
                if (!attributes[i].Equals(other.attributes[i]))
                    return false;

            return true;
        }
    }
}
