/*
 * A tutorial condition that reports true whenever CheckSomething is called.
 */
using UnityEngine;

public class HorsesTutorialCondition : TutorialCondition{
	public void CheckSomething () {
		SetConditionResult(true);
	}
}
