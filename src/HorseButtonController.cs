using UnityEngine;

public class HorseButtonController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
 	/// <summary>
 	/// Behaviour depends on the GameObject's name; names other than "ShopBG" do nothing.
 	/// </summary>
 	void OnClick()
	{
		string objectName = transform.name;
		switch(objectName){
			case "ShopBG":
				SceneLoader.LoadLevel("ShopHorseshoe");
				break;
		}
	}
}
