/*
 * Drives a UISlider from a 0–100 stat, which SetValue scales to 0–1; for example, 75 becomes 0.75.
 * FillStat eases toward that target and cancels its repeating invoke once it is reached.
 */
using UnityEngine;

public class StatProgressBar : MonoBehaviour
{
	public UISlider Slider;
	public float ExpectedValue;	//Rangeless between 0.0000 - 1.0000
	
	public void SetValue(int value)
	{
		Slider.sliderValue = 0;
		ExpectedValue = value * 0.01f;
		Slider.sliderValue = ExpectedValue;
	}
	
	private void FillStat()
	{
		Slider.sliderValue = Mathf.Lerp(Slider.sliderValue, ExpectedValue, Time.deltaTime * 2);
		if(Slider.sliderValue >= ExpectedValue)
		{
			CancelInvoke("FillStat");	
		}
	}
}
