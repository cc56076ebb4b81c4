/*
 * Opens the shop on the tab named by BuyFood.activeFeedTab. Start first shows the third main tab,
 * then SwitchToTab activates one main tab or misc sub-window, hides its siblings, and calls
 * Refresh on the panel it shows.
 */
using UnityEngine;

public class ShopTabController : MonoBehaviour {
	public GameObject[] MainTab;
	public GameObject[] miscTab;
	
	void Start()
	{
		MainTab[0].SetActive(false);
		MainTab[1].SetActive(false);
		
		MainTab[2].SetActive(true);
		MainTab[2].GetComponent<UIPanel>().Refresh();
		SwitchToTab(BuyFood.activeFeedTab);
	}
	
	void SwitchToTab(string tab)
	{
		switch(tab) {
		case "01_WindowTreats":
			miscTab[1].SetActive(false);
			miscTab[2].SetActive(false);
			miscTab[0].SetActive(true);
			miscTab[0].GetComponent<UIPanel>().Refresh();
			break;
		case "02_WindowFeeds":
			miscTab[0].SetActive(false);
			miscTab[2].SetActive(false);
			miscTab[1].SetActive(true);
			miscTab[1].GetComponent<UIPanel>().Refresh();
			break;
		case "03_WindowCare":
			miscTab[0].SetActive(false);
			miscTab[1].SetActive(false);
			miscTab[2].SetActive(true);
			miscTab[2].GetComponent<UIPanel>().Refresh();
			break;

		case "jockeyItems":
			MainTab[0].SetActive(false);
			MainTab[2].SetActive(false);

			MainTab[1].SetActive(true);
			MainTab[1].GetComponent<UIPanel>().Refresh();
			break;
		case "feedingTab":
			MainTab[0].SetActive(false);
			MainTab[1].SetActive(false);

			MainTab[2].SetActive(true);
			MainTab[2].GetComponent<UIPanel>().Refresh();
			break;
		// Unknown or empty names open the first main tab with its 01_HorseShoe sub-tab shown.
		default:
			MainTab[1].SetActive(false);
			MainTab[2].SetActive(false);

			MainTab[0].SetActive(true);
			MainTab[0].GetComponent<UIPanel>().Refresh();

			MainTab[0].transform.FindChild("Content/TopRight/_Item_Tabs/01_HorseShoe").gameObject.SetActive(true);
			break;
		}

		// The request is consumed, so the next Start falls through to the default unless
		// activeFeedTab is set again.
		BuyFood.activeFeedTab = string.Empty;
	}
}
