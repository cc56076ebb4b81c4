using UnityEngine;

/// <summary>
/// Centres a scrolling panel on one of its children, and steps to the next or previous child.
/// </summary>
public class UICenterOnChildCustom : UICenterOnChild
{
	private int index;

	public void RecenterOn(Transform target)
	{
		if (target == null)
			return;
		index = target.parent == transform ? IndexOf(target) : index;
		CenterOn(target);
	}

	public void MoveNext()
	{
		if (index + 1 < transform.childCount)
			RecenterOn(transform.GetChild(index + 1));
	}

	public void MovePrev()
	{
		if (index > 0)
			RecenterOn(transform.GetChild(index - 1));
	}

	private int IndexOf(Transform child)
	{
		for (int i = 0; i < transform.childCount; i++)
			if (transform.GetChild(i) == child)
				return i;
		return 0;
	}
}
