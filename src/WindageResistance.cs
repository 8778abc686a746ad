/*
 * Replaces Rigidbody drag with a quadratic drag computed in local space on each physics step,
 * scaled on each axis by DragMultiplier.
 */
using UnityEngine;

public class WindageResistance : MonoBehaviour
{
	[Tooltip("X - resistance at the sides of vehicle\n" +
			 "Y - resistance at the roof of vehicle\n" +
			 "Z - resistance at the front of vehicle")]
	public Vector3 DragMultiplier = new Vector3(0, 0, 0.5f);
	
	public bool UseWindResist = true;
	
	private Rigidbody rb;
	
	private void Start()
	{
		if (UseWindResist)
		{
			rb = GetComponent<Rigidbody>();
			// Built-in drag is zeroed so it does not add to this drag.
			rb.drag = 0;
		}
	}

	private void FixedUpdate()
	{
		if (UseWindResist)
		{
			Vector3 relativeVelocity = transform.InverseTransformDirection(rb.velocity);
			UpdateDrag(relativeVelocity);
		}
	}

	void UpdateDrag(Vector3 relativeVelocity)
	{
		// Each axis opposes its own velocity with magnitude v squared: a local velocity of
		// (0,0,10) gives (0,0,-100), and a Z multiplier of 0.5 turns that into -50.
		Vector3 dragForce = new Vector3(-relativeVelocity.x*Mathf.Abs(relativeVelocity.x),
			-relativeVelocity.y*Mathf.Abs(relativeVelocity.y), -relativeVelocity.z*Mathf.Abs(relativeVelocity.z));

		Vector3 localDrag = Vector3.Scale(DragMultiplier, dragForce);
		
		rb.AddForce(transform.TransformDirection(localDrag) * rb.mass * Time.deltaTime);
	}
}
