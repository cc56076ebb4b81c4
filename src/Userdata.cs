/*
 * An empty behaviour whose Start and Update do nothing, so attaching it changes nothing.
 */
using UnityEngine;

public class Userdata : MonoBehaviour
{
	void Start()
	{
	}
	void Update()
	{
	}
}
