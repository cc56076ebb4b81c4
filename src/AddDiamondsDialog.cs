/*
 * Diamond shop dialog that sells five diamond packs through Google Play billing. While it is
 * enabled, "tagHide" objects are hidden and all colliders except active "tagPopup" ones are
 * disabled, and OnDisable restores them. Start hooks the billing events and queries the inventory,
 * or closes itself with an alert when billing is off. Each Buy button starts a coroutine that
 * waits briefly for the inventory and then purchases. The success event credits diamonds and
 * updates the purchase counters through the static ProductBought.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AddDiamondsDialog : MonoBehaviour
{
	[HideInInspector]
	public UILabel[] prices;
	[HideInInspector]

	public UILabel[] savings;

	private string[] prodIDS;
	public static string prodIDPrefix = "com.pelvalor.derbystar2011.diamonds.";

	/// <summary>
	/// Parallel to prodIDSuffix: the "vault" suffix at index 4 sells 1500 diamonds.
	/// </summary>
	public static int[] diamondsValues = new int[]{50,125,275,700,1500};
	public static string [] prodIDSuffix = new string[] {"stack", "bag", "briefcase", "dufflebag", "vault"};

	private bool productListAcquired;
	private bool requestingProdList;

	ArrayList hideInCamera = new ArrayList();

	void Awake()
	{

		// The order of IDs matches the suffixes, so Buy1 to Buy5 buy prodIDS[0] to prodIDS[4].
		prodIDS = new string[] {
			prodIDPrefix + prodIDSuffix[0],
			prodIDPrefix + prodIDSuffix[1],
			prodIDPrefix + prodIDSuffix[2],
			prodIDPrefix + prodIDSuffix[3],
			prodIDPrefix + prodIDSuffix[4]
		};


	}

	#region GENERAL
	void Start()
	{


		// Adds Event Listeners
		GoogleIABManager.purchaseSucceededEvent += PurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += FailedPurchase;
		GoogleIABManager.queryInventorySucceededEvent += ProductListReceived;
		GoogleIABManager.queryInventoryFailedEvent += ProductListRequestFailed;

		//Check if user enable in-app purchase
		if (PluginsController.billingEnabled) {
			RequestProductList ();
        } else {
			// Destroy still triggers OnDisable, which unhooks the billing events and reactivates
			// the hidden objects and colliders.
			ExitDialog ();
            PluginsController.ShowAlert ("In app purchase Disabled", "Please turn on in-app purchase to buy these items.", "OK", null);
        }
		
	}
	
	void OnDisable()
	{
		// Removes Event Listeners
		GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent -= FailedPurchase;
		GoogleIABManager.queryInventorySucceededEvent -= ProductListReceived;
		GoogleIABManager.queryInventoryFailedEvent -= ProductListRequestFailed;
		
		EnableObjects(true);
		
		
	}
	#endregion
	
	
	static void ToggleNGUICamera(bool enable)
	{
		// The UI camera on layer 30 is switched off while a spinner shows, so the dialog's buttons
		// can't be pressed; HideSpinner re-enables it.
		UICamera camera = UICamera.FindCameraForLayer(30);
		if (camera != null)
			camera.enabled = enable;
		
	}
	
	void OnEnable()
	{		
		// Because OnEnable precedes Start, the rest of the scene is frozen before the billing
		// check runs.
		EnableObjects(false);
		
		
		
	}
	
	#region PURCHASES
	
	IEnumerator Buy(string prodID)
	{
		
		//Creating some delay here to get Purchase Shop data
		ShowSpinner ("Connecting to Google Play...");
		
		float waitTime = 5;
		
		// The loop gives the inventory query up to 5 s in 0.5 s steps, ending early once the list
		// arrives or the request ends; the purchase is attempted either way.
		while (!productListAcquired && requestingProdList && waitTime > 0) {
			
			yield return new WaitForSeconds (0.5f);
			
			waitTime -= 0.5f;
			
		}

		print ("Buying " + prodID);
		GoogleIAB.purchaseProduct(prodID);
		
	}
	
	public static void ProductBought(string productIdentifier)
	{
		// Replace strips the prefix and leaves the pack name. Example: a name of "briefcase"
		// matches index 2, giving 275 diamonds; a name that matches nothing gives 0 diamonds but
		// still counts as a purchase.
		string suffix = productIdentifier.Replace(prodIDPrefix, string.Empty);
		
		int diamondAmount = 0;
		
		for (int i = 0; i < prodIDSuffix.Length; i++) {
			
			if(prodIDSuffix[i] == suffix){
				diamondAmount = diamondsValues[i];
			}
			
		}
		
		//update data
		DiamondsController.AddDiamonds(diamondAmount);
		
		//Update purchase count
		Dictionary<string, string> userdata = DQData.getUdata();
		// int.Parse throws when "purchaseCount" is absent or not numeric, which stops before the
		// purchaser flags are written.
		int purchaseCount = int.Parse(userdata["purchaseCount"]) + 1;
		
		DQData.UpdateUsersData("purchaser", "true", "string");
		DQData.UpdateUsersData("purchaseCount", purchaseCount.ToString(), "string");
		
		HideSpinner();
	}
	
	void PurchaseSucceeded (GooglePurchase purchase)
	{
		ProductBought(purchase.productId);
	}

	void CancelPurchase (string error)
	{
		HideSpinner();
	}
	
	void FailedPurchase (string error)
	{
		HideSpinner();
		print ("Purchase failed with error " + error);
		PluginsController.ShowAlert("Failed Purchase", "Purchase failed. Please try again later.", "OK", null);
	}
	#endregion
	
	#region PRODUCTS
	void ProductListReceived(List<GooglePurchase> purchases, List<GoogleSkuInfo> prods) 
	{
		
		HideSpinner();
		
		// Receiving no products counts as a failure and closes the dialog.
		if (prods.Count > 0) {
			
			productListAcquired = true;
			requestingProdList = false;
			
		} else {
			ExitDialog();
			
			PluginsController.ShowAlert("Notice:", "Unable to get products.", 
			                            "OK", null);
		}
		
		
	}
	
	void ProductListRequestFailed (string error)
	{
		
		
		requestingProdList = false;
		print ("Product list request failed with error " + error);
		ExitDialog();
		PluginsController.ShowAlert("Notice:", "Unable to get products.", 
		                            "OK", null);
		
		
		
	}	
	
	void RequestProductList ()
	{
		if (!productListAcquired)
		{
			ShowSpinner("Getting Product Data...");
			
			GoogleIAB.queryInventory(prodIDS);
			requestingProdList = true;
		}
		
	}
	#endregion
	
	
	
	
	
	
	
	#region BUTTONS
	
	void Buy1()
	{
		StartCoroutine("Buy", prodIDS[0]);
	}
	
	void Buy2()
	{
		StartCoroutine("Buy", prodIDS[1]);
	}
	
	void Buy3()
	{
		StartCoroutine("Buy", prodIDS[2]);
	}
	
	void Buy4()
	{
		StartCoroutine("Buy", prodIDS[3]);
	}
	
	void Buy5()
	{
		StartCoroutine("Buy", prodIDS[4]);
	}
	
	
	#endregion
	
	void EnableObjects(bool isEnable)
	{		
		ShowObjects(isEnable);
		FreezeColliders(isEnable);
		
	}
	void FreezeColliders(bool isFreeze) {
		
		// Only active objects are returned, so colliders on inactive objects are left as they are.
		Collider[] objects = FindObjectsOfType(typeof(Collider)) as Collider[];
		#region POPUPS
		foreach(Collider obj in objects) {
			if(obj.tag == "tagPopup" && obj.transform.gameObject.activeInHierarchy ){
				obj.enabled = true;
				
			}else{
				obj.enabled = isFreeze;
			}
			
		}
		#endregion
	}
	
	void ShowObjects(bool isShow) {
		if (isShow) {
			
			#region SHOW_ALL
			foreach(GameObject go in hideInCamera){
				go.SetActive(true);
				
			}
			#endregion
		}else{
			
			#region HIDE_ALL
			GameObject[] objects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
			foreach(GameObject hiddenGameObject in objects)
			{
				if(hiddenGameObject.tag == "tagHide"){ //add this tag to all hidden gameObject in camera
					
					//hide
					hiddenGameObject.SetActive(isShow);					
					// The list keeps the hidden objects because inactive objects can't be found
					// again when ShowObjects(true) needs to reactivate them.
					hideInCamera.Add(hiddenGameObject);
					
				}			
				
			}
			#endregion
		}
		
		
		
		
	}
	
	void ExitDialog() 
	{
		HideSpinner();
		
		GameObject.Destroy(this.gameObject);
		
	}
	
	static void ShowSpinner(string label)
	{
		ToggleNGUICamera(false);
		PluginsController.ShowSpinner(label);
	}
	
	static void HideSpinner()
	{
		PluginsController.HideSpinner();
		ToggleNGUICamera(true);
	}
}
