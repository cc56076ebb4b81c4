/*
 * Each UpdateMood call raises the attached UISlider by 0.05, which is half of the 0.1 step passed
 * to Lerp; the slider is fetched in Start.
 */
using UnityEngine;

public class HappinessController : MonoBehaviour
{
	UISlider thisSlider;


	void Start ()
	{
		thisSlider = GetComponent<UISlider>();
	}

	void GetHorseMood ()
	{
		thisSlider.sliderValue = Mathf.Lerp (thisSlider.sliderValue, 10, Time.deltaTime*5);
	}

	public void UpdateMood ()
	{
		thisSlider.sliderValue = Mathf.Lerp (thisSlider.sliderValue, thisSlider.sliderValue+.1f, .5f);
	}

}
