/*
 * Editor helper whose Inspector buttons pick a random mesh from a list, randomize rotation on the
 * chosen axes, set a random uniform scale between two limits, or drop the object onto what lies
 * below it.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using Random = UnityEngine.Random;

[ExecuteInEditMode]
public class MeshRandomizer : MonoBehaviour
{
    [SerializeField] 
    private Mesh[] meshes;

    [SerializeField] 
    private Vector3Bool rotation;

    [SerializeField, MinMaxSlider(0,10, false)] 
    private Vector2 scaleLimits = Vector2.one;
    
    [SerializeField] 
    private bool randMesh = true;
    
    [SerializeField] 
    private bool randScale = true;  
    
    [SerializeField] 
    private bool randRotation = true;

     [Button]
    public void RandomizeMesh()
    {
        ChangeMesh();
    }
    
     [Button]
    public void RandomizeRotation()
    {
        // Starts from the current angles, so unchecked axes keep their values.
        var rot = transform.localEulerAngles ;

        if (rotation.x)
        {
            // The integer overload of Range excludes its maximum, so this gives whole degrees from
            // 0 to 359.
            rot.x = Random.Range(0, 360);
        }
        
        if (rotation.y)
        {
            rot.y = Random.Range(0, 360);
        }
        
        if (rotation.z)
        {
            rot.z = Random.Range(0, 360);
        }
       

        transform.localEulerAngles = rot;
    }

     [Button]
    public void RandomizeScale()
    {

        // The same value goes on every axis, so proportions are kept; e.g. limits (0.8, 1.2) might
        // give a uniform 1.05.
        float rand = Random.Range(scaleLimits.x, scaleLimits.y);
        
        transform.localScale = new Vector3(rand, rand, rand);
    }

    [Button]
    public void DropToTheGround()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, Vector3.down, out hit, 1000))
        {
            // The object is placed 2 units below the hit point; with no hit within 1000 units it
            // stays where it is.
            transform.position = hit.point + 2 * Vector3.down;
        }
    }
    void ChangeMesh()
    {
        int index = Random.Range(0, meshes.Length);

        if (GetComponent<MeshFilter>())
        {
            GetComponent<MeshFilter>().mesh = meshes[index];
        }
    }
    
    /// <summary>
    /// Serializable so the three axis toggles are shown and saved in the Inspector.
    /// </summary>
    [System.Serializable]
    struct Vector3Bool
    {
      public bool x;
      public bool y;
      public bool z;
    }
}
