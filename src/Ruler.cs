using UnityEngine;

[ExecuteInEditMode]
public class Ruler : MonoBehaviour
{
    public int Scale = 50; // for testing.set fixed to 50
    public Vector3 A;
    public Vector3 B;
    public void Calculate() // applied to logo model in gaming scene - used for testing
    {
        Renderer rend = transform.GetComponent<Renderer>();
        A = rend.bounds.min;
        B = rend.bounds.max;
        // Puts B 20 units above the top of the bounds and A at the same height, then mirrors B's x
        // across zero, e.g. max x 5 gives B.x -5.
        B.y += 20;
        A.y = B.y;
        B.x = B.x * -1f;
        Debug.Log(A + " " + B);
    }
    void OnDrawGizmos()
    {
        Gizmos.color = new Color32(255, 180, 20, 255);
        Gizmos.DrawSphere(A, 1);

        Gizmos.color = new Color32(255, 180, 20, 255);
        Gizmos.DrawSphere(B, 1);
    }
}
