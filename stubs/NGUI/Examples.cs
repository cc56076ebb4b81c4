// Replacement for the NGUI 2.x example scripts the game uses (LookAtTarget, UIItemStorage,
// UIInputSaved), written from the game's calls.
using UnityEngine;

/// Turns its object towards the target each frame.
public class LookAtTarget : MonoBehaviour
{
	public int level;
	public Transform target;
	public float speed = 8f;

	void LateUpdate()
	{
		if (target == null) return;
		Vector3 dir = target.position - transform.position;
		if (dir.magnitude > 0.001f)
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), Mathf.Clamp01(speed * Time.deltaTime));
	}
}

/// An item grid: its size in rows and columns, capacity and spacing.
public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;
	public int maxRows = 4;
	public int maxColumns = 4;
	public int spacing = 128;
	public int padding = 10;
}

/// A text field whose text is kept in PlayerPrefs under playerPrefsField.
public class UIInputSaved : UIInput
{
	public string playerPrefsField;

	void Awake()
	{
		if (!string.IsNullOrEmpty(playerPrefsField) && PlayerPrefs.HasKey(playerPrefsField)) text = PlayerPrefs.GetString(playerPrefsField);
	}

	public override string text
	{
		get { return base.text; }
		set
		{
			base.text = value;
			if (!string.IsNullOrEmpty(playerPrefsField)) PlayerPrefs.SetString(playerPrefsField, base.text);
		}
	}
}
