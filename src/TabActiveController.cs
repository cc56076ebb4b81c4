/*
 * On start, shows the second tab and hides the first whenever the static tabToShow is not
 * "horses". PrepareTabToOpen only records the feed tab for BuyFood.
 */
using UnityEngine;

public class TabActiveController : MonoBehaviour {
	
	public static string tabToShow = "horses";
	public GameObject[] tabs;
	
	// Use this for initialization
	void Start () {
	
		ShowTab();		
	}
	
	void ShowTab(){		
		if(tabToShow != "horses"){
			tabs[1].SetActive(true);
			tabs[0].SetActive(false);
		}			
		
	}
	
	public void PrepareTabToOpen(string str){
		BuyFood.activeFeedTab = str;
	}
}
