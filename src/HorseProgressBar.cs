/*
 * One second after start, then every three seconds, nudges the slider part of the way toward a
 * random value between 0 and 1.
 */
using UnityEngine;

public class HorseProgressBar : MonoBehaviour
{
    public UISlider Slider;
    public float ExpectedValue;

    void Start()
    {
        InvokeRepeating("runProgressBar", 1, 3);
    }

    void Update()
    {
    }

    void runProgressBar()
    {
        float rand = Random.Range(0f, 1f);
        // Time.deltaTime here is the last frame's delta. For example, 0.016 × 5 = 0.08, so the
        // slider moves 8% of the gap.
        Slider.sliderValue = Mathf.Lerp(Slider.sliderValue, rand, Time.deltaTime * 5);
    }
}
