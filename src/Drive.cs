/*
 * Holds drive settings and a table of eleven value pairs that step by 0.05 and each sum to 1, and
 * caches the Rigidbody in Awake.
 */
using UnityEngine;

public class Drive : MonoBehaviour
{
	public float differentialRatio = 10f;
	private int PowerWheels = 2; 

	private float [,] axisPowerDistribution = new float[,] 
	{
		{1f,0f},
		{0.95f,0.05f},
		{0.9f,0.1f},
		{0.85f,0.15f},
		{0.8f,0.2f},
		{0.75f,0.25f},
		{0.7f,0.3f},
		{0.65f,0.35f},
		{0.6f,0.4f},
		{0.55f,0.45f},
		{0.5f,0.5f}
	};
	
	private Rigidbody rigidbody;
	private float[] wheelsPowerDistribution;

	[SerializeField] private int frontWheelsCount;

	private void Awake()
	{
		rigidbody = GetComponent<Rigidbody>();
	}
}
