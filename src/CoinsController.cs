/*
 * Shows the coin count from DQData's user data in this GameObject's UILabel, and gives static
 * helpers that update the stored coins, reload the cached dictionary through the last enabled
 * instance and return the new count.
 */
using UnityEngine;

public class CoinsController : MonoBehaviour 
{
	UILabel coinsLabel;
	static System.Collections.Generic.Dictionary<string, string> userdata;
	static CoinsController instance;
	
	void OnEnable()
	{
		instance = this;
		
		coinsLabel =  gameObject.GetComponent<UILabel>();
		RefreshUserData();
	}
	
	void RefreshUserData()
	{
		userdata = DQData.getUdata();
		
		coinsLabel.text = userdata["coins"];
	}
	
	public static int GetCoins()
	{
		string coins = userdata["coins"];
		return int.Parse(coins);
	}
	
	public static int AddCoins(int additionalCoins)
	{
		DQData.UpdateUsersData("coins", additionalCoins.ToString(), "int");
		DQData.UpdateUsersData("lifetimeCoins", additionalCoins.ToString(), "int");
		
		// The static helpers need OnEnable to have run first, because instance stays null until
		// then.
		instance.RefreshUserData();
		
		return GetCoins();
	}
	
	public static int DeductCoins(int deductCoins)
	{
		DQData.UpdateUsersData("coins", (-deductCoins).ToString(), "int");
		instance.RefreshUserData();
		return GetCoins();
	}
}
