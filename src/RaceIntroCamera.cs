/*
 * Tilts the intro camera from gyroscope rotation rates when the device has a gyroscope, clamping
 * each Euler angle to a fixed range.
 */
using UnityEngine;


public class RaceIntroCamera : MonoBehaviour
{
	/// <summary>
	/// Never assigned, so both stay 0 and the z angle is pinned to 0.
	/// </summary>
	private float zMin, zMax;

	private float shakeSpeed = 1f;
	
	private float xMin = 350f, xMax = 359f, yMin = 300f, yMax = 310f;
	
	private Transform thisTransform;
	
	private bool gyroBool;
	private Gyroscope gyro;
	
	Vector3 prevRotation = Vector3.zero;
	
	void Start()
	{
		thisTransform = transform;
		
		gyroBool = SystemInfo.supportsGyroscope;
		if (gyroBool) {
			gyro = Input.gyro;
			gyro.enabled = true;
		}
	}
	
	void Update()
	{
		if (gyroBool) {
			prevRotation = thisTransform.eulerAngles;
			// Example: x at 355 with a rate of 2 becomes 353, which is inside 350 to 359.
			// eulerAngles reads back in 0 to 360, which is why the ranges sit just below 360.
			float x = Mathf.Clamp(prevRotation.x - gyro.rotationRate.x, xMin, xMax);
			float y = Mathf.Clamp(prevRotation.y - gyro.rotationRate.y, yMin, yMax);
			float z = Mathf.Clamp(prevRotation.z - gyro.rotationRate.z, zMin, zMax);
			
			thisTransform.eulerAngles = new Vector3(x,y,z);
		}
	}
	
	void OnDisable()
	{
		Input.gyro.enabled = false;
	}
}
