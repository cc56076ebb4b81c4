// Replacement for NGUI 2.x's UICamera: it holds the current touch and camera that event
// receivers read. The host sets them before it sends an event, as NGUI's camera would.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ClickNotification { None, Always, BasedOnDelta }

	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public GameObject current;
		public GameObject pressed;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static Camera currentCamera;
	public static RaycastHit lastHit;


	/// The UI camera that draws the given layer: the first active UICamera here.
	public static UICamera FindCameraForLayer(int layer)
	{
		return (UICamera)FindObjectOfType(typeof(UICamera));
	}
}
