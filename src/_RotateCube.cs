/*
 * Spins the object about its own up axis at speed degrees per second.
 */
using UnityEngine;

public class _RotateCube : MonoBehaviour 
{
	public float speed = 10;
	
	// Update is called once per frame
	private void Update () 
	{
		transform.Rotate(Vector3.up, speed * Time.deltaTime);
	}
}
