using UnityEngine;

public class ActivitiesReward : MonoBehaviour
{
	public TweenWorldPosition rewardTween;
	int coinsToReward;

	public void Reward (Vector3 pos1, Vector3 pos2, int reward)
	{
		coinsToReward += reward;
		rewardTween.to = pos2;
		rewardTween.to.z = transform.position.z;
		rewardTween.from = pos1;
		rewardTween.from.z = transform.position.z;
		rewardTween.gameObject.SetActive (true);
		rewardTween.Reset ();
		rewardTween.Play (true);
	}

	public void RewardAnimDone ()
	{
		CoinsController.AddCoins (coinsToReward);
		coinsToReward = 0;
		rewardTween.gameObject.SetActive (false);
	}
}
