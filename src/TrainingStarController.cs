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
			// Each star fires once its distance is passed, however far a frame steps.
			if (horseFollow.distance >=  5f && horseFollow.distance < 10f) {
				TriggerStar (0);
			} else if (horseFollow.distance >= 10f && horseFollow.distance < 15f) {
				TriggerStar (1);
			} else if (horseFollow.distance >= 15f && horseFollow.distance < 22f) {
				TriggerStar (2);
			} else if (horseFollow.distance >= 22f && horseFollow.distance < 29f) {
				TriggerStar (3);
			} else if (horseFollow.distance >= 29f) {
				TriggerStar (4);
			}
		}
	}
	
	void TriggerStar (int starIndex)
	{
		// Many frames fall inside each range, so isTriggered stops repeat counting.
		if (!  trainingStars[starIndex].isTriggered) {
			trainingStars [starIndex].ActivateStar ();
			TrainingResultController.starPoints++;
		}
	}

}
