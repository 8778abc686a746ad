using System;
using UnityEngine;

/// <summary>
/// Plays particles on a fast hit, with start speed scaled by impact speed.
/// </summary>
public class CollisionParticles : MonoBehaviour, ICollisionAction
{
    
    [SerializeField, Range(0f,10f)] private float velosityThreshold;
    
    
    ParticleSystem particleSystem;
    void Start()
    {
        particleSystem = GetComponent<ParticleSystem>();
    }
    public void OnCollision(Collider collider)
    {
        var velocity = Vector3.Magnitude(collider.attachedRigidbody.velocity);
        if (velocity  > velosityThreshold) {
            var simulationSpeed = particleSystem.main;
            var multiplier = simulationSpeed.startSpeed;
            // Impact speed capped at 10 so very fast hits do not explode the effect.
            multiplier.curveMultiplier = Mathf.Clamp(velocity,0,10);
            simulationSpeed.startSpeed = multiplier;
            particleSystem.Play();
        }
        
    }
}
