/*
 * Plays the attached ParticleSystem when a reported collider's Rigidbody exceeds the threshold,
 * scaling the particles' start speed by that body's speed.
 */
using System;
using UnityEngine;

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
            var mainModule = particleSystem.main;
            var startSpeed = mainModule.startSpeed;
            // Speed is clamped to 0..10 before it becomes the multiplier, e.g. a body at 14 gives
            // 10 and one at 3.5 gives 3.5.
            startSpeed.curveMultiplier = Mathf.Clamp(velocity,0,10);
            // The start speed curve is a struct copy, so it has to be assigned back to the module
            // for the change to apply.
            mainModule.startSpeed = startSpeed;
            particleSystem.Play();
        }
        
    }
}
