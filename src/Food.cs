/*
 * Clickable food stack. It starts with a random count from 0 to 49, each click spends one and
 * nudges the happiness meter, and the buy button is active only while the count is zero or below.
 */
using UnityEngine;

public class Food : MonoBehaviour
{
	public GameObject buyFoodButton;
	public UILabel foodCountGUI;
	public int foodCount;
	public HappinessController happinessMeter;
		
	void Start ()
	{
		foodCount = Random.Range (0, 50);
		UpdateFoodCount ();
	}
	
	void OnClick ()
	{
		foodCount--;
		UpdateFoodCount ();
		
		happinessMeter.UpdateMood ();
	}
	
	public void UpdateFoodCount ()
	{
		buyFoodButton.GetComponent<BuyFood> ().ReScale ();
		buyFoodButton.SetActive (foodCount <= 0);
		ClampFoodCount ();
		foodCountGUI.text = foodCount.ToString ();
	}
	
	void ClampFoodCount ()
	{
		// A negative count is raised to 0; the upper bound is the count itself, so it never lowers
		// the value.
		foodCount = Mathf.Clamp (foodCount, 0, foodCount);
	}
}
