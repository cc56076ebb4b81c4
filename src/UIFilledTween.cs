using UnityEngine;

/// <summary>
/// Fills the sprite on the same object up to a new amount over a short time; Reset empties it
/// so that it fills again from nothing.
/// </summary>
[RequireComponent(typeof(UISprite))]
public class UIFilledTween : MonoBehaviour
{
	public float speed = 2f;
	private float target;
	private UISprite sprite;

	void Awake()
	{
		sprite = GetComponent<UISprite>();
		target = sprite.fillAmount;
	}

	public void Go(float amount)
	{
		target = Mathf.Clamp01(amount);
		enabled = true;
	}

	public void Reset()
	{
		sprite.fillAmount = 0f;
		enabled = true;
	}

	void Update()
	{
		sprite.fillAmount = Mathf.MoveTowards(sprite.fillAmount, target, speed * Time.deltaTime);
		if (sprite.fillAmount == target)
			enabled = false;
	}
}
