/// <summary>
/// The upgradable parts of a car.
/// </summary>
public enum CarComponentsEnum
{
    Engine,
    Awd,
    Suspension,
    Wheels,
    Body,
    Fuel,
    Mass,
    FlipForce,
    CenterOfMass
}
