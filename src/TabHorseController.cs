/*
 * Turns off the viewportJacket camera on start; the empty catch ignores an unassigned camera.
 */
using UnityEngine;

public class TabHorseController : MonoBehaviour 
{
	public Camera viewportJacket;
	// Use this for initialization
	private void Start () 
	{
		try{
			viewportJacket.enabled = false;
			
		}catch{}
		
	}
	
	// Update is called once per frame
	private void Update () 
	{
		
	}
}
