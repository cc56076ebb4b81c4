using UnityEngine;

/// <summary>
/// Training progress. Added to the new slider.
/// </summary>
public class TrainingProgress : MonoBehaviour {

	public MegaShape trackPath;
	public MegaShapeFollow pathFollower;
	public UISlider trainingProgress;

	public float trackLength;

	void Start () {
		InvokeRepeating ("UpdateProgress", 0.2f, 0.1f);
	}
	
	void UpdateProgress ()
	{
		// trackLength must be non-zero and match the distance where the run ends, or the slider
		// won't reach full.
		trainingProgress.sliderValue = pathFollower.distance / trackLength;
	}
	
}
