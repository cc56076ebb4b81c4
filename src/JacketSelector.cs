/*
 * When UICenterOnChild finishes centring, hides every UIImageButton named "Image Button" under the
 * grid and shows only the one under the centred item.
 */
using UnityEngine;

public class JacketSelector : MonoBehaviour {
	public UICenterOnChild centerItem;
	public GameObject uiGrid;
	// Use this for initialization
	void Start () {
		if(centerItem){
			// The handler is attached only when a centring component is assigned.
			centerItem.onFinished += OnCenterOnChildFinished;
		}
	}
	
	void OnCenterOnChildFinished () {
		if(centerItem != null) {
			Component[] components = uiGrid.GetComponentsInChildren(typeof(UIImageButton));
			foreach(UIImageButton comp in components){
				if(comp.name == "Image Button")
				{
					comp.gameObject.SetActive(false);
				}
			}
			
			// The centred item must have a child named "Image Button".
			GameObject imageButton = centerItem.centeredObject.transform.FindChild("Image Button").gameObject;
			imageButton.SetActive(true);
		}
	}
}
