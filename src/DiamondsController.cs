/*
 * Shows the diamond count on this object's UILabel and changes it through DQData's signed "int"
 * writes. After each write it rereads the file into the shared userdata and the label.
 */
using UnityEngine;

public class DiamondsController : MonoBehaviour 
{
	UILabel diamondsLabel;
	static System.Collections.Generic.Dictionary<string, string> userdata;
	static DiamondsController instance;
	
	void OnEnable()
	{
		instance = this;
		
		diamondsLabel =  gameObject.GetComponent<UILabel>();
		RefreshUserData();
	}
	
	void RefreshUserData()
	{
		userdata = DQData.getUdata();
		
		diamondsLabel.text = userdata["diamonds"];
	}
	
	public static int GetDiamonds()
	{
		// Reads the copy cached at the last refresh, not the file. It throws unless an instance
		// has been enabled.
		string diamonds = userdata["diamonds"];
		return int.Parse(diamonds);
	}
	
	public static int AddDiamonds(int additionalDiamonds)
	{
		DQData.UpdateUsersData("diamonds", additionalDiamonds.ToString(), "int");
		instance.RefreshUserData();
		
		return GetDiamonds();
	}
	
	public static int DeductDiamonds(int deductDiamonds)
	{
		DQData.UpdateUsersData("diamonds", (-deductDiamonds).ToString(), "int");
		instance.RefreshUserData();
		return GetDiamonds();
	}
}
