// Replacement for the NGUI 2.x UI library, written from the game's calls: widgets keep their
// values (text, colour, sprite, fill, slider value, panel alpha); nothing is drawn. Events
// (OnClick, OnPress, OnDrag, OnDrop, a submit) reach scripts by SendMessage, sent by the host
// as NGUI's camera would.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	public int depth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public virtual Texture mainTexture { get; set; }
	public virtual void MakePixelPerfect() { }
}

public class UIFont : MonoBehaviour { }
public class UIAtlas : MonoBehaviour { }

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	public int lineWidth;
	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }
	[SerializeField] string mSpriteName = "";
	[SerializeField] float mFillAmount = 1f;
	public UIAtlas atlas;
	public Type type;
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	public override Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public void Refresh() { }
}

public class UISlider : MonoBehaviour
{
	[SerializeField] float rawValue = 1f;
	public int numberOfSteps;
	public float sliderValue
	{
		get { return numberOfSteps > 1 ? Mathf.Round(rawValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : rawValue; }
		set { rawValue = Mathf.Clamp01(value); }
	}
	public void ForceUpdate() { }
}

/// A text field; the host types by setting text and submits by sending "OnSubmit" with it.
public class UIInput : MonoBehaviour
{
	[SerializeField] string mText = "";
	public UILabel label;
	public bool selected;
	public virtual string text
	{
		get { return mText; }
		set { mText = value ?? ""; if (label != null) label.text = mText; }
	}
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }
	public GameObject widgetContainer;
	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;
}

/// Lays out its children in rows (or columns) of cells, as NGUI's grid does.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;
	public bool sorted;
	public bool hideInactive = true;

	void Start() { Reposition(); }
	void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }

	public void Reposition()
	{
		List<Transform> list = transform.Cast<Transform>().Where(t => !hideInactive || t.gameObject.activeSelf).ToList();
		if (sorted) list = list.OrderBy(t => t.name, System.StringComparer.Ordinal).ToList();
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite, disabledSprite;
	[SerializeField] bool mEnabled = true;
	public bool isEnabled
	{
		get { return mEnabled; }
		set
		{
			mEnabled = value;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			if (target != null) target.spriteName = value ? normalSprite : disabledSprite;
		}
	}
}

public class UISpriteAnimation : MonoBehaviour
{
}

public class UIDraggablePanel : MonoBehaviour
{
	public bool iOSDragEmulation = true;
}

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
}

/// Centres the panel on its child nearest the middle; here the first active child, or the one named.
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnFinished();
	public OnFinished onFinished;
	public GameObject centeredObject { get; protected set; }

	void OnEnable() { Recenter(); }

	public void Recenter()
	{
		Transform first = transform.Cast<Transform>().FirstOrDefault(t => t.gameObject.activeSelf);
		if (first != null) CenterOn(first);
	}

	protected void CenterOn(Transform target)
	{
		centeredObject = target.gameObject;
		if (onFinished != null) onFinished();
	}
}

public static class NGUIMath
{
	/// The bounds of the widgets under the object in world space: its position, sized by its scale.
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		return new Bounds(trans.position, trans.lossyScale);
	}
}
