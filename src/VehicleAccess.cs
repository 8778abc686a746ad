/// <summary>
/// The four access states a vehicle can have, from Locked to Hidden.
/// </summary>
public enum VehicleAccess
{
    Locked,
    Unlocked,
    Rented,
    Hidden
}
