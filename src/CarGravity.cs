/*
 * When UseGravity is set, replaces Unity gravity with a force of Gravity times mass on every
 * physics step.
 */
using UnityEngine;

public class CarGravity : MonoBehaviour
{
	public float Gravity = -9.8f;
	public bool UseGravity;
	
	private Rigidbody rb;
	
	private void Start()
	{
		rb = GetComponent<Rigidbody>();
		if (UseGravity)
		{
			rb.useGravity = false;
		}
	}

	private void FixedUpdate()
	{
		if (UseGravity)
		{
			rb.AddForce(new Vector3(0, Gravity * rb.mass,0));
		}
		
	}
}
