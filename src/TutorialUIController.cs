/*
 * Drives the tutorial overlay. The static Show method creates the overlay from a resource if none
 * exists, points a hand at the first highlighted object or swipes it across all of them, places
 * the tooltip, can turn off other colliders, and enables the panel. Enabling fades in after a
 * delay. FadeOut plays a tween or hides the panel at once, and removes every TutorialCallback.
 * Disabling runs onClose once and turns colliders back on.
 */
using UnityEngine;
using System;

public class TutorialUIController : MonoBehaviour
{
	public UITweener fadeInTween;
	public UITweener fadeOutTween;
	// The actual hand that animates
	public Transform hand;
	/// <summary>
	/// This static hand is shown for swipe steps, when the animated hand is hidden.
	/// </summary>
	public Transform nonAnimatingHand;
	public UIAnchor labelAnchor;
	public UISprite handBoundary;
	public UILabel tooltipLabel;
	public UILabel nextButtonLabel;
	public UIPanel tutorialPanel;
	public UISprite handSprite;
	public GameObject nextButton;
	public TutorialSwipeTween swipeTween;
	
	[HideInInspector]
	public bool allCollidersDisabled;
	
	[HideInInspector]
	public bool disableFadeOut;
	
	[HideInInspector]
	public float fadeInDelay;
	
	public delegate void TutCallback ();
	public event TutCallback onClose;
	
	public static TutorialUIController instance;
	
	void Start ()
	{
		instance = this;
	}
	
	void OnDestroy ()
	{
		instance = null;
	}
	
	void OnEnable ()
	{
		// Each enable schedules a fade-in after fadeInDelay seconds.
		Invoke("FadeIn", fadeInDelay);
	}
	
	void OnDisable ()
	{
		if (onClose != null)
		{
			// The callback is cleared after it runs, so each Show gets at most one close callback.
			onClose();
		}
		
		onClose = null;
		
		// Turns back on either the NGUI-layer colliders or every collider, matching what Show
		// used.
		if (!allCollidersDisabled)
		{
			ToggleUIColliders(true);
		}
		else
		{
			ToggleAllColliders(true);
		}
	}
	
	//For button clicks
	public void Enable ()
	{
		gameObject.SetActive(true);
		// The next button's collider is turned back on in case the collider toggle in Show turned
		// it off.
		ToggleColliderOfThis(nextButton, true);
	}
	
	public void Disable ()
	{
		gameObject.SetActive(false);
	}
	
	public void FadeIn ()
	{
		fadeInTween.Reset();
		fadeInTween.Play(true);
	}
	
	public void FadeOut ()
	{
		if (!disableFadeOut)
		{
			fadeOutTween.Reset();
			fadeOutTween.Play(true);
		}
		else
		{
			tutorialPanel.alpha = 0f;
			Disable();
		}
		
		// Removes every TutorialCallback, including those on the other highlighted objects, so one
		// trigger closes the step.
		RemoveAllCallbacks();
	}
	
	private static void CheckInstance ()
	{
		if (instance == null)
		{
			// The overlay prefab is loaded from Resources and instantiated, and its
			// TutorialUIController becomes the instance.
			Transform uiRootInstance = Resources.Load("Tutorial/UI Root (Tutorial)", typeof(Transform)) as Transform;
			Transform newUiRoot = Instantiate(uiRootInstance) as Transform;
			instance = newUiRoot.GetComponent<TutorialUIController>();
		}
	}
	
	//this is for showing a single item's tutorial.
	public static void Show (GameObject[] objsToHighlight, string labelText, UIAnchor.Side tooltipSide,
	                         bool toggleUIColliders, bool disableAllColliders, TutCallback callBackOnClose,
	                         bool showNextButton, bool withPointer, bool useSwipe, TutorialCallback.Trigger closeTrigger,
	                         float swipeTime, float delay, bool disableFadeOut, bool dontAttachCallback, string customNextButtonStr)
	{
		CheckInstance();
		
		Bounds objPos = NGUIMath.CalculateAbsoluteWidgetBounds(objsToHighlight[0].transform);
		
		instance.hand.position = objPos.center;
		// Only the first object's widget bounds place the hand, and z is flattened to 0.
		instance.hand.position = new Vector3(instance.hand.position.x, instance.hand.position.y, 0f);

		instance.nonAnimatingHand.position = objPos.center;
		instance.nonAnimatingHand.position = new Vector3(instance.hand.position.x, instance.hand.position.y, 0f);
		
		if (!useSwipe)
		{
			instance.nonAnimatingHand.gameObject.SetActive(false);
			instance.hand.gameObject.SetActive(true);
		}
		else
		{
			instance.nonAnimatingHand.gameObject.SetActive(true);
			instance.hand.gameObject.SetActive(false);
			// Each target is an object's widget centre at z 0. The tween reads targets[1], so a
			// swipe step needs two or more objects.
			instance.swipeTween.targets = new Vector3[objsToHighlight.Length];
			instance.swipeTween.duration = swipeTime;
			
			for (int i = 0; i < objsToHighlight.Length; i++)
			{
				Bounds thisObjPos = NGUIMath.CalculateAbsoluteWidgetBounds(objsToHighlight[i].transform);
				instance.swipeTween.targets[i] = new Vector3(thisObjPos.center.x, thisObjPos.center.y, 0f);
			}
			
			instance.swipeTween.from = instance.swipeTween.targets[0];
			instance.swipeTween.to = instance.swipeTween.targets[1];
			instance.swipeTween.currentTarget = 0;
			instance.swipeTween.Play(true);
		}
		
		// The label pivots on the side opposite tooltipSide, so it extends away from the
		// highlight, while the hand boundary pivots on the same side. For example, Right gives the
		// label pivot Left and the boundary pivot Right.
		switch( tooltipSide )
		{
		case UIAnchor.Side.BottomLeft:
			instance.tooltipLabel.pivot = UIWidget.Pivot.TopRight;
			instance.handBoundary.pivot = UIWidget.Pivot.BottomLeft;
			break;
		case UIAnchor.Side.Left:
			instance.tooltipLabel.pivot = UIWidget.Pivot.Right;
			instance.handBoundary.pivot = UIWidget.Pivot.Left;
			break;
		case UIAnchor.Side.TopLeft:
			instance.tooltipLabel.pivot = UIWidget.Pivot.BottomRight;
			instance.handBoundary.pivot = UIWidget.Pivot.TopLeft;
			break;
		case UIAnchor.Side.Top:
			instance.tooltipLabel.pivot = UIWidget.Pivot.Bottom;
			instance.handBoundary.pivot = UIWidget.Pivot.Top;
			break;
		case UIAnchor.Side.TopRight:
			instance.tooltipLabel.pivot = UIWidget.Pivot.BottomLeft;
			instance.handBoundary	.pivot = UIWidget.Pivot.TopRight;
			break;
		case UIAnchor.Side.Right:
			instance.tooltipLabel.pivot = UIWidget.Pivot.Left;
			instance.handBoundary.pivot = UIWidget.Pivot.Right;
			break;
		case UIAnchor.Side.BottomRight:
			instance.tooltipLabel.pivot = UIWidget.Pivot.TopLeft;
			instance.handBoundary.pivot = UIWidget.Pivot.BottomRight;
			break;
		case UIAnchor.Side.Bottom:
			instance.tooltipLabel.pivot = UIWidget.Pivot.Top;
			instance.handBoundary.pivot = UIWidget.Pivot.Bottom;
			break;
		case UIAnchor.Side.Center:
			instance.tooltipLabel.pivot = UIWidget.Pivot.Center;
			instance.handBoundary.pivot = UIWidget.Pivot.Center;
			break;
		}
		
		//Set input of the screen excluding input highlight.
		if (disableAllColliders)
		{
			// toggleUIColliders is false when the step disables UI input; with
			// disableAllColliders, every collider is affected, not just the NGUI layer.
			ToggleAllColliders(toggleUIColliders);
			instance.allCollidersDisabled = true;
		}
		else
		{
			ToggleUIColliders(toggleUIColliders);
			instance.allCollidersDisabled = false;
		}
		
		if (!dontAttachCallback)
		{
			// This runs after the collider toggle so each highlighted object gets its collider
			// back. With callbacks attached, each object also gets a TutorialCallback that closes
			// the step.
			foreach (GameObject objToHighlight in objsToHighlight)
			{
				AddObjCallbacks(objToHighlight, closeTrigger, true);
			}
		}
		else
		{
			foreach (GameObject objToHighlight in objsToHighlight)
			{
				ToggleColliderOfThis(objToHighlight, true);
			}
		}

		if (String.IsNullOrEmpty(customNextButtonStr))
		{
			instance.nextButtonLabel.text = "OK";
		}
		else
		{
			instance.nextButtonLabel.text = customNextButtonStr;
		}

		instance.tutorialPanel.Refresh();
		instance.tooltipLabel.text = labelText;
		// This replaces any earlier callback rather than adding to it.
		instance.onClose = callBackOnClose;
		instance.labelAnchor.side = tooltipSide;
		instance.nextButton.SetActive(showNextButton);
		
		instance.handSprite.enabled = withPointer;
		instance.fadeInDelay = delay;
		instance.disableFadeOut = disableFadeOut;
		
		// Enable comes last so OnEnable sees the new fadeInDelay.
		instance.Enable();
	}
	
	//allow the registered object to pass calls to this class, like 'onClick()'
	private static void AddObjCallbacks (GameObject obj, TutorialCallback.Trigger trigger, bool enable)
	{
		ToggleColliderOfThis(obj, enable);
		// A new component is added on each call, and DestroyAll removes them all when the step
		// fades out.
		TutorialCallback tc = obj.AddComponent<TutorialCallback>();
		tc.trigger = trigger; //Hide after this obj is clicked
	}
	
	private static void RemoveAllCallbacks ()
	{
		TutorialCallback.DestroyAll();
	}
	
	//disable input for THIS objs in the gui
	public static void ToggleUIColliders (bool enable)
	{
		// Only colliders on active objects are found, and of those only the ones on the NGUI layer
		// change.
		Collider[] colliders = (Collider[])GameObject.FindObjectsOfType(typeof(Collider));
		int UIColliderLayer = LayerMask.NameToLayer("NGUI");
		foreach (Collider c in colliders)
		{	
			if (c.gameObject.layer == UIColliderLayer)
			{
				c.enabled = enable;
			}
		}
	}
	
	public static void ToggleColliderOfThis (GameObject thisObj, bool enable)
	{
		// Tries the object's own collider first, then the first collider in its children; if
		// neither exists, nothing changes.
		Collider c = thisObj.GetComponent<Collider>();
		if (c != null)
		{
			c.enabled = enable;
		}
		else
		{
			c = thisObj.GetComponentInChildren<Collider>();
			if (c != null)
			{
				c.enabled = enable;
			}
		}
	}
	
	//disable input for ALL GUI in the screen
	public static void ToggleAllColliders (bool enable)
	{
		// This includes the highlighted objects' colliders, which Show turns back on afterwards.
		Collider[] colliders = (Collider[])GameObject.FindObjectsOfType(typeof(Collider));
		foreach (Collider c in colliders)
		{
			c.enabled = enable;
		}
	}
}
