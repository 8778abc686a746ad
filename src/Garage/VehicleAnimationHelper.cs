/*
 * Turns garage events into Animator triggers: vehicle swap out and in from CarSwitcher, game start
 * from SceneController's fade, and upgrades through the public VehicleUpgraded called by
 * UpgradePanel. Trigger names are hashed once into fields.
 */
using ScriptableObjects;
using UnityEngine;

namespace Garage
{
    public class VehicleAnimationHelper : MonoBehaviour
    {
        CarSwitcher cs;
        
        int animationTriggerUpgrade = Animator.StringToHash("upgrade");
        int animationTriggerIn = Animator.StringToHash("changeIn");
        int animationTriggerOut = Animator.StringToHash("changeOut");
        int animationTriggerPurchased = Animator.StringToHash("purchased");
        int animationTriggerGameStart = Animator.StringToHash("gameStart");

        void OnEnable()
        {
            // The CarSwitcher is looked up on this same GameObject; without one, only the scene
            // fade trigger is wired.
            cs = GetComponent<CarSwitcher>();
            if (cs != null)
            {
                cs.CarSpawnEvent += VehicleSpawned;
            } 
            if (cs != null)
            {
                cs.BeforeCarSpawnEvent += BeforeCarSpawn;
            } 
            SceneController.Instance.BeforeSceneFade += BeforeGameStart;
        }

        void OnDisable()
        {
            if (cs != null)
            {
                cs.CarSpawnEvent -= VehicleSpawned;
            }
            if (cs != null)
            {
                cs.BeforeCarSpawnEvent -= BeforeCarSpawn;
            }
            SceneController.Instance.BeforeSceneFade -= BeforeGameStart;
        }

        void BeforeGameStart(SceneNamesEnum obj)
        {
            StartAnimation(animationTriggerGameStart);
        }

        void BeforeCarSpawn()
        {
            StartAnimation(animationTriggerOut);
        }

        void VehicleSpawned(CarProperties carProps)
        {
            StartAnimation(animationTriggerIn);
        }

        public void VehicleUpgraded(CarComponentsEnum component)
        {
            StartAnimation(animationTriggerUpgrade);
        }
       
        void StartAnimation(int trigger)
        {
            // The Animator is searched for in children on every call because the shown vehicle
            // changes; nothing happens if none is found.
            Animator anim = transform.GetComponentInChildren<Animator>();
            if (anim != null)
            {
                anim.SetTrigger(trigger);
            }
        }
    }
}
