using UnityEngine;

/// <summary>
/// Moves the slider on the same object to a new value over a short time instead of at once.
/// </summary>
[RequireComponent(typeof(UISlider))]
public class UISliderTween : MonoBehaviour
{
	public float speed = 2f;
	private float target;
	private UISlider slider;

	void Awake()
	{
		slider = GetComponent<UISlider>();
		target = slider.sliderValue;
	}

	public void Go(float value)
	{
		target = Mathf.Clamp01(value);
		enabled = true;
	}

	void Update()
	{
		slider.sliderValue = Mathf.MoveTowards(slider.sliderValue, target, speed * Time.deltaTime);
		if (slider.sliderValue == target)
			enabled = false;
	}
}
