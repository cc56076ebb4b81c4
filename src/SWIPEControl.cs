/*
 * Handles a click on one of the swipe buttons while a training run is active. Clicking the button
 * at the end index boosts the horse's speed. Every click moves the active highlight to the
 * neighbouring button, wrapping around at either end. Each click also has a one-in-three chance of
 * moving the button row to a new position.
 */
using UnityEngine;

public class SWIPEControl : MonoBehaviour
{
	public SWIPEController swipeController;
	public int nextButton;
	private int thisButton;
	
	void Start ()
	{
		// The parent object's name must parse as a 1-based integer, so a parent named "2" gives
		// index 1. A non-numeric name throws here.
		thisButton = (int.Parse(this.transform.parent.name)) - 1;
	}
	
	void Update ()
	{
	}
	
	void OnClick ()
	{
		if(SWIPEController.gameStart && !SWIPEController.gameEnded)
		{
			if(thisButton == swipeController.startIndex)
			{
			}
			else if(thisButton == swipeController.endIndex)
			{
				swipeController.SpeedBoost();
			}
			
			int newButton = thisButton;
			
			if(swipeController.isLeftHanded)
			{
				newButton = newButton + 1;
				if(newButton > (swipeController.theButtons.childCount - 1))
				{
					newButton = 0;
				}
			}
			else
			{
				newButton = newButton - 1;
				if(newButton < 0)
				{
					newButton = swipeController.theButtons.childCount - 1;
				}
			}
			
			//Previous
			Transform activeButton = swipeController.theButtons.GetChild(thisButton);
			activeButton.FindChild("Active").gameObject.SetActive(false);
			activeButton.FindChild("Inactive").gameObject.SetActive(true);
			
			//Current
			Transform inactiveButton = swipeController.theButtons.GetChild(newButton);
			inactiveButton.FindChild("Active").gameObject.SetActive(true);
			inactiveButton.FindChild("Inactive").gameObject.SetActive(false);
			
			int random = Random.Range(0, 3);
			if(random == 1)
			{
				swipeController.ShowButton();
			}
		}
	}
}
