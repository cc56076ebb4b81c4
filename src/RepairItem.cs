/*
 * Offers a paid durability repair: a click opens a yes/no dialog when the player has enough coins,
 * and the Repair and CancelRepair handlers are passed to it by name.
 */
using UnityEngine;

public class RepairItem : MonoBehaviour {
	
	public ItemBox itemBox;
	public int durability;
	public int durabilityToAdd;
	public float repairCost;
	
	void OnClick(){
		if(CoinsController.GetCoins() >= repairCost){			
			DSGlobals.ShowDialogBox(itemBox.gameObject, gameObject, "Repair", "CancelRepair", "Repair","Cancel", "Repair Item", "Do you want to repair item for[973535] " + 
									repairCost + " coins?",DialogBox.Dialogs.YesNo);			
		}else{			
			DSGlobals.ShowDialogBox(gameObject, gameObject, "CancelRepair", "OK","Repair Item", "Not Enough Coins");
		
		}						
	}
	
	/// <summary>
	/// Adds durabilityToAdd under the lowercased item type, then deducts the cost cast to int, so a
	/// cost of 12.9 takes 12 coins.
	/// </summary>
	void Repair(){
		DQData.updateEquipmentDurability(itemBox.itemData.itemType.ToString().ToLower(),
											itemBox.itemData.id,
											durabilityToAdd);					
		CoinsController.DeductCoins((int) repairCost);
		itemBox.UpdateItemDescription();
	}
	
	void CancelRepair(){
		
	}
}
