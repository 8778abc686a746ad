/*
 * Keeps the camera at a fixed offset from the target, measured once in Start, and caps the frame
 * rate at sixty.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Transform target;
    
    private Rigidbody rb;
    private Vector3 offset;

    private void Awake() {
        rb = target.GetComponent<Rigidbody>();
        Application.targetFrameRate = 60;
    }

    void Start () 
    {
        offset = transform.position - target.position;
    }
	
    void FixedUpdate ()
    {
        transform.position = target.position + offset;
    }
}
