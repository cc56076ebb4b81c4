using UnityEngine;

public class TrainingStarController : MonoBehaviour {

	public MegaShapeFollow horseFollow;
	public TrainingStar[] trainingStars;

	public bool isGameEnded;

	void Start () {
		isGameEnded = false;
	}
	
	void Update () {
		if (! isGameEnded) {
			// Each star fires inside a 0.1 window of distance; a frame step bigger than that would
			// skip the star.
			if (horseFollow.distance >=  5f && horseFollow.distance < 5.1f) {
				TriggerStar (0);
			} else if (horseFollow.distance >= 10f && horseFollow.distance < 10.1f) {
				TriggerStar (1);
			} else if (horseFollow.distance >= 15f && horseFollow.distance < 15.1f) {
				TriggerStar (2);
			} else if (horseFollow.distance >= 22f && horseFollow.distance < 22.1f) {
				TriggerStar (3);
			} else if (horseFollow.distance >= 29f && horseFollow.distance < 29.1f) {
				TriggerStar (4);
			}
		}
	}
	
	void TriggerStar (int starIndex)
	{
		// Several frames fall inside the window, so isTriggered stops repeat counting.
		if (!  trainingStars[starIndex].isTriggered) {
			trainingStars [starIndex].ActivateStar ();
			TrainingResultController.starPoints++;
		}
	}

}
