/*
 * Attaches a CarsEnum value to a game object.
 */
using UnityEngine;

public class CarType : MonoBehaviour
{
    public CarsEnum type;
}
