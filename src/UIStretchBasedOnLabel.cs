using UnityEngine;

/// <summary>
/// Stretches a background sprite to fit the width of a label's text.
/// </summary>
public class UIStretchBasedOnLabel : MonoBehaviour
{
	public UILabel label;
	public Transform background;
	public float widthPerCharacter = 10f;
	public float padding = 20f;

	public void UpdateStretch()
	{
		Transform target = background != null ? background : transform;
		Vector3 scale = target.localScale;
		scale.x = label.text.Length * widthPerCharacter + padding;
		target.localScale = scale;
	}
}
