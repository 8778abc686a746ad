using UnityEngine;
using NWH.WheelController3D;

public class WheelDebris : MonoBehaviour
{
    private WheelController wheelController = null; // Nwh "Whlle Controller 3D" reference
    private ParticleSystem debris = null; // particle debris related with wheels touch
    public GameObject debrisParticlesPrefab = null; // particles to instantiate to display the debris of a  wheel

    private void Start()
    {
        // Initialize references
        wheelController = transform.parent.GetComponent<WheelController>();

        if (debrisParticlesPrefab != null)
        {
            // The particles are parented to this transform, so the emitter follows the wheel.
            GameObject debrisParticlesGameobject = GameObject.Instantiate(debrisParticlesPrefab, transform.position, debrisParticlesPrefab.transform.rotation, transform);
            debris = debrisParticlesGameobject.GetComponent<ParticleSystem>();
        }
    }

    /// <summary>
    /// depending on wheel forward friction force and slip, a debris particle system will emit an amount of particles
    /// </summary>
    private void Update()
    {
        // Only the Generic friction preset switches debris off.
        if (wheelController.activeFrictionPresetEnum != WheelController.FrictionPreset.FrictionPresetEnum.Generic)
        {
            // Example: slip 0.5 and force 2000 give 0.5*2000/200 = 5 plus 2000/1000 = 2, so the
            // emission multiplier is 7. It is capped to 0-15 below.
            float forceMultiplier = wheelController.forwardFriction.slip * wheelController.forwardFriction.force / 200 + wheelController.forwardFriction.force / 1000;
            forceMultiplier = Mathf.Clamp(forceMultiplier, 0, 15);
            var emission = debris.emission;
            emission.rateOverTimeMultiplier = forceMultiplier;

            var mainModule = debris.main;
            // Start speed is force/1000, so 2000 gives 2, capped at 6.
            mainModule.startSpeed = Mathf.Clamp(wheelController.forwardFriction.force / 1000, 0, 6);
        }
        else
        {
            // turn off debris effect - no debris when driving on asphalt
            var emission = debris.emission;
            emission.rateOverTimeMultiplier = 0;
        }
    }
}
