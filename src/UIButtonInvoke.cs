using UnityEngine;

/// <summary>
/// A button that, when tapped, calls a method by name on a target object, with an optional argument.
/// </summary>
public class UIButtonInvoke : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	public string argument;

	void OnClick()
	{
		if (target == null || string.IsNullOrEmpty(functionName))
			return;
		if (string.IsNullOrEmpty(argument))
			target.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
		else
			target.SendMessage(functionName, argument, SendMessageOptions.DontRequireReceiver);
	}
}
