/*
 * Animates a coin from an activity to the coin counter and credits the coins afterwards: Reward
 * queues coins and starts the tween, and RewardAnimDone credits the queued total and hides the
 * tween.
 */
using UnityEngine;

public class ActivitiesReward : MonoBehaviour
{
	public TweenWorldPosition rewardTween;
	int coinsToReward;

	public void Reward (Vector3 startPos, Vector3 endPos, int reward)
	{
		// This adds rather than assigns, so rewards given before an animation finishes are summed
		// and credited together.
		coinsToReward += reward;
		rewardTween.to = endPos;
		rewardTween.to.z = transform.position.z;
		rewardTween.from = startPos;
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
