/*
 * Base for tutorial step conditions; subclasses store a boolean that callers read back.
 */
using UnityEngine;

public class TutorialCondition : MonoBehaviour
{
	private bool conditionResult;
	
	public bool GetConditionResult()
	{
		return conditionResult;
	}
	
	protected void SetConditionResult(bool val)
	{
		conditionResult = val;
	}
}
