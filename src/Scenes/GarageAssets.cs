/*
 * Builds the cars' data at runtime as ScriptableObject instances rather than asset files, and
 * keeps it in static fields. Reading Cars or Materials runs Build whenever cars is null. Build
 * fills both fields together and registers a garage prefab for each car. UpgradePreferences is
 * built on its own, on its first read. carProperties order matters elsewhere: material i belongs
 * to car i, and the level uses entry 0 as its default car.
 */
using System.Collections.Generic;
using ScriptableObjects;
using UnityEngine;

// The cars' assets: their properties (prices, parts, colour schemes), the upgrade icons and the
// garage car prefabs under Resources "Cars/Garage/<CarsEnum name>". Built once, when first asked.
public static class GarageAssets
{
    /// <summary>
    /// Unity's null check on these objects also treats a destroyed instance as null, so a destroyed
    /// cars object is built again on the next read.
    /// </summary>
    static CarsPropertiesScriptableObject cars;
    static UpgradeComponentsPreferences upgradePreferences;
    static Material[] materials;

    /// <summary>
    /// The four parts each car prices, in this order.
    /// </summary>
    static readonly CarComponentsEnum[] parts =
    {
        CarComponentsEnum.Engine, CarComponentsEnum.Wheels, CarComponentsEnum.Fuel, CarComponentsEnum.FlipForce
    };

    public static CarsPropertiesScriptableObject Cars
    {
        get
        {
            if (cars == null)
            {
                Build();
            }
            return cars;
        }
    }

    public static Material[] Materials
    {
        get
        {
            // The check is on cars, not materials, since Build always sets both.
            if (cars == null)
            {
                Build();
            }
            return materials;
        }
    }

    public static UpgradeComponentsPreferences UpgradePreferences
    {
        get
        {
            if (upgradePreferences == null)
            {
                upgradePreferences = ScriptableObject.CreateInstance<UpgradeComponentsPreferences>();
                upgradePreferences.upgradeComponents = new List<UpgradeComponent>();
                // One entry for each of the nine CarComponentsEnum values, each with a 1 by 1
                // sprite named after the part.
                foreach (CarComponentsEnum part in System.Enum.GetValues(typeof(CarComponentsEnum)))
                {
                    upgradePreferences.upgradeComponents.Add(new UpgradeComponent { component = part, image = NewSprite(part.ToString()) });
                }
            }
            return upgradePreferences;
        }
    }

    static void Build()
    {
        cars = ScriptableObject.CreateInstance<CarsPropertiesScriptableObject>();
        // Jeep is unlocked and free. Truck is locked at 1000 to buy and 300 to rent. Buggy is
        // hidden at 5000 and 1500. The last argument is each car's first upgrade price.
        cars.carProperties = new List<CarProperties>
        {
            Car(CarsEnum.Jeep, VehicleAccess.Unlocked, 0, 0, 100),
            Car(CarsEnum.Truck, VehicleAccess.Locked, 1000, 300, 150),
            Car(CarsEnum.Buggy, VehicleAccess.Hidden, 5000, 1500, 200)
        };
        // One material per car, at the same index as its properties.
        materials = new Material[cars.carProperties.Count];
        for (int i = 0; i < materials.Length; i++)
        {
            CarProperties car = cars.carProperties[i];
            // The recolor shader takes its three channel colours from the car's first colour
            // scheme.
            Material material = new Material(Shader.Find("Vehicle/Recolor"));
            material.name = car.type.ToString();
            material.SetColor("_ColorR", car.colors[0].colorR);
            material.SetColor("_ColorG", car.colors[0].colorG);
            material.SetColor("_ColorB", car.colors[0].colorB);
            materials[i] = material;
            // Registers the prefab under Cars/Garage/<type>, for example Cars/Garage/Truck.
            // material is declared inside the loop, so each setup lambda captures its own car's
            // material.
            Assets.Register("Cars/Garage/" + car.type, Assets.Prefab(car.type.ToString(), prefab =>
            {
                prefab.AddComponent<MeshFilter>().sharedMesh = new Mesh();
                prefab.AddComponent<MeshRenderer>().sharedMaterial = material;
                prefab.AddComponent<Animator>();
            }));
        }
    }

    // Four parts with five grades each; the grade's price is firstPrice times the next grade.
    static CarProperties Car(CarsEnum type, VehicleAccess access, int price, int rentPrice, int firstPrice)
    {
        CarProperties car = ScriptableObject.CreateInstance<CarProperties>();
        car.name = type.ToString();
        car.type = type;
        car.access = access;
        car.price = price;
        car.RentPrice = rentPrice;
        foreach (CarComponentsEnum part in parts)
        {
            List<CurrencyPrice> prices = new List<CurrencyPrice>();
            // Five grades per part. For Truck, with firstPrice 150, the prices are 150, 300, 450,
            // 600 and 750 coins.
            for (int grade = 0; grade < 5; grade++)
            {
                prices.Add(new CurrencyPrice { Currency = CurrencyEnum.Coins, Price = firstPrice * (grade + 1) });
            }
            car.ComponentsPrices.Add(new VehicleUpgradePrices { CarComponent = part, Prices = prices });
        }
        // Three schemes per car, each giving the colours for the R, G and B channels.
        car.colors = new[]
        {
            new CarProperties.ColorScheme(new Color(0.8f, 0.1f, 0.1f, 1f), new Color(0.9f, 0.9f, 0.9f, 1f), new Color(0.1f, 0.1f, 0.1f, 1f)),
            new CarProperties.ColorScheme(new Color(0.1f, 0.3f, 0.8f, 1f), new Color(1f, 0.8f, 0.1f, 1f), new Color(0.2f, 0.2f, 0.2f, 1f)),
            new CarProperties.ColorScheme(new Color(0.1f, 0.6f, 0.2f, 1f), new Color(0.1f, 0.1f, 0.1f, 1f), new Color(1f, 1f, 1f, 1f))
        };
        return car;
    }

    static Sprite NewSprite(string name)
    {
        // A blank 1 by 1 texture, with its pivot at the sprite's bottom-left corner.
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }
}
