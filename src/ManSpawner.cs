/*
 * Spawns a character prefab as a child in Awake, applies the saved pose and connects the
 * character's fixed and spring joints to the parent's Rigidbody. It can also hide leg parts by
 * name. On game over it can destroy those joints so the character comes loose from the car.
 * SavePose and LoadPose store and restore local rotations keyed by transform name, and are exposed
 * as Inspector buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

public class ManSpawner : SerializedMonoBehaviour
{
    [SerializeField]
    private bool detachFromCarAfterGameOver;
    
    [SerializeField] 
    private bool hideLegs;
    
    [SerializeField]
    private Transform manPrefab;

    [OdinSerialize] 
    public Dictionary<string, Quaternion> humanPose;
   
    private void Awake()
    {
        InstantiateMan();
    }

    private void OnEnable()
    {
        if (GameManager.Instance != null)
        {
            // GameManager must exist by OnEnable; if it does not, this object never subscribes and
            // never reacts to game over.
            GameManager.Instance.GameOverEvent += OnGameOver;
        }
    }

    private void OnDisable()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.GameOverEvent -= OnGameOver;
        }
    }

    private void OnGameOver(GameOverCasesEnum gameOverCase)
    {
        if (detachFromCarAfterGameOver)
        {
            DisconnectMan();
        }
    }

    void DisconnectMan()
    {
        // Expects the spawned character to be the first child, as InstantiateMan parents it here.
        Transform man = transform.GetChild(0);
        FixedJoint[] fixedJoints = man.GetComponentsInChildren<FixedJoint>();
        SpringJoint[] springJoints = man.GetComponentsInChildren<SpringJoint>();
        foreach (var fixedJoint in fixedJoints)
        {
            Destroy(fixedJoint);
        }

        foreach (var springJoint in springJoints)
        {
            Destroy(springJoint);
        }
    }
    
    //mannequin pose editor
    [Button]
    private void SavePose()
    {
        humanPose = new Dictionary<string, Quaternion>();
        Transform[] transforms = GetComponentsInChildren<Transform>();
        for (int i = 0; i < transforms.Length; i++)
        {
            // Dictionary.Add throws on a repeated key, so two transforms with the same name stop
            // the save partway; this object itself is included in the save.
            humanPose.Add(transforms[i].name, transforms[i].localRotation);
        }
    }

    [Button]
    private void LoadPose()
    {
        if(humanPose != null)
        {
            Transform[] transforms = GetComponentsInChildren<Transform>();
            for (int i = 0; i < transforms.Length; i++)
            {
                // Transforms with no saved entry keep their rotation.
                if (humanPose.TryGetValue(transforms[i].name, out Quaternion value))
                    transforms[i].localRotation = value;
            }
        }
    }

    [Button]
    private void InstantiateMan()
    {
        // The joints attach to the parent's Rigidbody, so this object needs a parent that has one.
        Rigidbody rb = transform.parent.GetComponent<Rigidbody>();
        Transform man = Instantiate(manPrefab, transform.position, transform.rotation, transform);
        FixedJoint[] fixedJoints = man.GetComponentsInChildren<FixedJoint>();
        SpringJoint[] springJoints = man.GetComponentsInChildren<SpringJoint>();
        // Runs after Instantiate, so the pose also reaches the new character's transforms, as well
        // as this object and its other children.
        LoadPose();

        foreach (var fixedJoint in fixedJoints)
        {
            fixedJoint.connectedBody = rb;
        }
            
        foreach (var springJoint in springJoints)
        {
            springJoint.connectedBody = rb;
        }

        if (hideLegs)
        {
            Transform[] transforms = GetComponentsInChildren<Transform>();
            for (int i = 0; i < transforms.Length; i++)
            {
                string objName = transforms[i].gameObject.name;
                // Uses a case-sensitive substring match, so any object under this one whose name
                // contains one of these fragments is hidden, including this object itself.
                if (objName.Contains("foot") || objName.Contains("thigh") || objName.Contains("shin") || objName.Contains("down") )
                {
                    transforms[i].gameObject.SetActive(false);
                }
            }
        }
    }

    
}
