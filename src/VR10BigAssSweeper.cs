using UnityEngine;

/// <summary>
/// Moves the body along a sine on each axis around its start position. The offset is Sin(value) *
/// Strength, so each axis travels ±Strength.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class VR10BigAssSweeper : MonoBehaviour {
	
	private Vector3 initialPosition;	// What is the starting position
	
	public float xStrength;		// How far from start-position does the sweeper go on the x-axis
	public float yStrength;		// How far from start-position does the sweeper go on the y-axis
	public float zStrength;		// How far from start-position does the sweeper go on the z-axis
	
	public float xSpeed;		// Speed of the interpolation on the X axis
	public float ySpeed;		// Speed of the interpolation on the y axis
	public float zSpeed;		// Speed of the interpolation on the z axis
	
	public float xLead;		// Values used for on-start interpolation
	public float yLead;		// Values used for on-start interpolation
	public float zLead;		// Values used for on-start interpolation

	private float xValue;		// a moving variable that handles interpolation of x-values
	private float yValue;		// a moving variable that handles interpolation of y-values
	private float zValue;		// a moving variable that handles interpolation of z-values
	
	
	// Use this for initialization
	private void Start () {
		// Lead is the starting phase in radians. For example, xLead = π/2 starts at +xStrength.
		xValue = xLead;
		yValue = yLead;
		zValue = zLead;
		
		initialPosition = transform.position;
	}
	
	// Update is called once per frame
	private void Update () {
		
		float x = Mathf.Sin(xValue) * xStrength; 
		float y = Mathf.Sin(yValue) * yStrength; 
		float z = Mathf.Sin(zValue) * zStrength; 
		
		// Speed is in radians per second, so one full sweep takes 2π/Speed seconds. At speed 1
		// that is about 6.28 s.
		xValue += xSpeed * Time.deltaTime;
		yValue += ySpeed * Time.deltaTime;
		zValue += zSpeed * Time.deltaTime;
	
		
		Vector3 newPos = new Vector3 (x,y,z);
		
		// The body is moved through the rigidbody so that physics sees the sweep.
		rigidbody.MovePosition(initialPosition + newPos);
	
		
	}


}
