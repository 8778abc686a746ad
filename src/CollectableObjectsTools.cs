using Sirenix.OdinInspector;
using UnityEngine;

public class CollectableObjectsTools : MonoBehaviour
{
    [ButtonGroup("Group1")]
    public void DropToTheGround()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);

            // Children with nothing hit within 1000 units below stay where they are.
            if (Physics.Raycast(child.position, Vector3.down, out var hit, 1000f))
            {
                // One unit above the hit point.
                child.position = hit.point + Vector3.up;
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
