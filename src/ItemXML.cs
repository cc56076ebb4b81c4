using UnityEngine;
/// <summary>
/// Holds the horseshoe, saddle, rein and special item lists at indexes 0 to 3 in that order.
/// </summary>
public class ItemXML : MonoBehaviour {
	//To hold XML Data
	public TextAsset[] XMLData;
}
