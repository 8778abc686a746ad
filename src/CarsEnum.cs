/// <summary>
/// The car models. Each name is also the prefab name under Cars/Garage/ and Cars/Track/.
/// </summary>
public enum CarsEnum
{
    Jeep,
    Truck,
    Buggy
}
