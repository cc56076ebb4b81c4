/*
 * One treat slot in the feeding UI. Awake and Start find the child button, count label and icon,
 * then read the quantity, either from the user's energyShots entry for the object named
 * 01_energyShot or from horse food storage for the slot's treat type. Tapping opens a yes/no
 * dialog whose confirm runs Feed, which uses the same three-way check as FeedingCollider.OnDrop
 * and calls its effects on the TreatCollider object. Dragging sets shared static drag state and a
 * cursor sprite. UpdateGUI reads the stored count again after each use and toggles the add button.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TreatController : MonoBehaviour
{
	/// <summary>
	/// Shared by all slots; set when a drag starts and cleared by a later click on any slot.
	/// </summary>
	static bool hasItemToEquip = false;
	static TreatData draggedTreat;	// so we can keep track if we are holding the same item
	public GameObject addTreatBtn;	// button that add food for this specific treat object
	public UILabel treatCount;	//label for track down count
	
	/// <summary>
	/// A treatType of none marks a slot that can be neither fed nor dragged.
	/// </summary>
	public TreatData treatData = new TreatData ();
	
	void  Awake ()
	{
		// Needs children named "Button" and "Count/Label" under this object.
		addTreatBtn = transform.FindChild ("Button").gameObject;
		treatCount = transform.FindChild ("Count/Label").GetComponent<UILabel> ();
	}
	
	void  Start ()
	{
		// The icon is set in Start, after every Awake, so it exists before any click or drag
		// reaches this slot.
		treatData.image = transform.FindChild ("Icon").GetComponent<UISprite> ();
		
		treatData.transform = transform;
		
		// The energy shot slot is identified by its object name, not by its treat type.
		if(gameObject.name == "01_energyShot")
		{
			Dictionary<string, string> udata = DQData.getUdata();
			string energyShotCount = string.Empty;
			udata.TryGetValue("energyShots", out energyShotCount);
			// The label shows the stored string as it is, while quantity holds its parsed number.
			treatData.quantity = int.Parse(energyShotCount.ToString());
			treatCount.text = energyShotCount;
		}
		else
		{
			treatData.quantity = DQData.GetHorseFoodCount(treatData.treatType.ToString());
			treatCount.text = treatData.quantity.ToString();
		}
		
		// This only hides the button when stock exists; it never shows it.
		ShowAddButton ();
		
	}
	
	void OnClick ()
	{
		// A none-type slot skips the dialog but still reaches the drag-release block below.
		if(treatData.treatType != TreatData.TreatType.none)
		{
			string thisItem = String.Empty;
			// Builds the phrase for the dialog; a type with no case leaves it empty.
			switch (treatData.treatType)
					{
					case TreatData.TreatType.apples:
					thisItem = "an apple";
					break;
					case TreatData.TreatType.carrot:
					thisItem = "a carrot";
					break;
					case TreatData.TreatType.energyShot:
					thisItem = "an energy shot";
					break;
					case TreatData.TreatType.hay:
					thisItem = "a hay";
					break;
					case TreatData.TreatType.horseWafers:
					thisItem = "a horse wafer";
					break;
					case TreatData.TreatType.lettuce:
					thisItem = "a lettuce";
					break;
					case TreatData.TreatType.miniPellets:
					thisItem = "mini pellets";
					break;
					case TreatData.TreatType.muffins:
					thisItem = "a muffin";
					break;
					case TreatData.TreatType.peach:
					thisItem = "a peach";
					break;
					case TreatData.TreatType.pellets:
					thisItem = "pellets";
					break;
					case TreatData.TreatType.pumpkin:
					thisItem = "a pumpkin";
					break;
					case TreatData.TreatType.sugarCubes:
					thisItem = "a sugar cube";
					break;
					case TreatData.TreatType.texturedGrainMix:
					thisItem = "a textured grain mix";
					break;
					case TreatData.TreatType.texturedSweetFeeds:
					thisItem = " textured sweet feeds";
					break;
					case TreatData.TreatType.turnip:
					thisItem = "a turnip";
					break;
					case TreatData.TreatType.watermelon:
					thisItem = "a water melon";
					break;
					}
			
			// Feed runs on OK and DoNothing on Cancel.
			DSGlobals.ShowDialogBox(gameObject, gameObject, "Feed", "DoNothing", "OK", "Cancel", "Notice:", 
				"You are about to give " + thisItem +".", DialogBox.Dialogs.YesNo);
				
		
		}
		
		// A click after a drag shows the dragged treat's icon again and drops the held item.
		if (hasItemToEquip)
		{				
			draggedTreat.image.enabled = true;
			hasItemToEquip = false;
			UICursor_Custom.Clear ();
		}
	}
	
	void Feed()
	{
		int count = treatData.quantity;
		TreatData.TreatType treatType = treatData.treatType;
		string faveFood = SelectedHorse.rawXMLData["faveFood"].ToString();
		
		// The same nine mood treats that FeedingCollider.OnDrop checks.
		if(treatType.ToString() == "muffins" || treatType.ToString() == "apples" || treatType.ToString() == "sugarCubes" ||
			treatType.ToString() == "carrot" || treatType.ToString() == "turnip" || treatType.ToString() == "lettuce" || 
			treatType.ToString() == "watermelon" || treatType.ToString() == "peach" || treatType.ToString() == "pumpkin")
		{
			
			if(SelectedHorse.GetMood() < 100)
			{
				DQData.UpdateHorseFood(treatData.treatType.ToString(), -1);
				UpdateGUI ();
				// Looked up by name on every call, so the scene must contain an object named
				// TreatCollider that carries a FeedingCollider.
				GameObject.Find ("TreatCollider").GetComponent<FeedingCollider> ().ActivateFeedEffects (treatType);
				GameObject.Find ("TreatCollider").GetComponent<FeedingCollider> ().AnimateFeed (treatType);
			}
			else
			{
				DSGlobals.ShowDialogBox(gameObject, gameObject, "DoNothing", "OK", "Notice:", 
				"This horse is happy. Giving treats is not needed at this time.");
			}
		}
		else if (treatType.ToString() == "energyShot")
		{
			if(SelectedHorse.IsHorseRested() == false)
			{
				// Energy shots live in user data, so UpdateGUI reads them back through its
				// 01_energyShot branch.
				DQData.UpdateUsersData("energyShots", "-1", "int");
				SelectedHorse.UpdateHorseData("energyShotUsed", "true");
				UpdateGUI ();
				GameObject.Find ("TreatCollider").GetComponent<FeedingCollider> ().ActivateEnergyEffects ();
			}
			else
			{
				//ignore energyShot drop
				DSGlobals.ShowDialogBox(gameObject, gameObject, "DoNothing", "OK", "Notice:", "This horse is well-rested. Giving energy shots is not needed at this time.");
			}
		}

		else
		{
			// Every type not matched above is treated as feed and is gated on health below 100.
			if(SelectedHorse.GetHealth() < 100)
			{
				DQData.UpdateHorseFood(treatData.treatType.ToString(), -1);
				UpdateGUI ();
				GameObject.Find ("TreatCollider").GetComponent<FeedingCollider> ().AnimateFeed (treatType);
				GameObject.Find ("TreatCollider").GetComponent<FeedingCollider> ().ActivateHealthEffects(treatType);
			}
			
			else
			{
				//ignore health drop
				DSGlobals.ShowDialogBox(gameObject, gameObject, "DoNothing", "OK", "Notice:", "This horse is well-fed. Feeding is not needed at this time.");
			}
            

		}
       
	}
	
	void DoNothing()
	{
	}
	

	/// <summary>
	/// Called repeatedly while dragging, and each call sets the static state and cursor again.
	/// </summary>
	void  OnDrag (Vector2 delta)
	{
		if(treatData.treatType != TreatData.TreatType.none)
		{
			hasItemToEquip = true;
			draggedTreat = treatData;
			
			draggedTreat.image = treatData.image;
			draggedTreat.treatType = treatData.treatType;
			draggedTreat.name = treatData.name;
			draggedTreat.id = treatData.id;
			draggedTreat.transform = treatData.transform;	// kept in draggedTreat so we can re-enable it on drag end
			
			//	change click notification so we dont double purchase
			UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
			// The cursor shows this slot's icon sprite from its atlas until a drop or click clears
			// it.
			UpdateCursor ();
			
		}
	}
	
	void  OnDrop ()
	{
		// A drop onto a slot shows the dragged treat's icon again before the cursor is cleared.
		draggedTreat.image.enabled = true;
		UICursor_Custom.Clear ();
	}
	
	void UpdateCursor ()
	{
		UICursor_Custom.Set (treatData.image.atlas, treatData.image.spriteName);
	}
	
	void ShowAddButton ()
	{
		// Hides the add button whenever at least one unit is in stock.
		if (treatData.quantity > 0)
		{
			addTreatBtn.SetActive (false);
		}
	}
	
	public void UpdateGUI ()
	{
		
		if(gameObject.name == "01_energyShot")
		{
			Dictionary<string, string> udata = DQData.getUdata();
			string energyShotCount = string.Empty;
			udata.TryGetValue("energyShots", out energyShotCount);
			treatData.quantity = int.Parse(energyShotCount.ToString());
			treatCount.text = energyShotCount;
		}
		else
		{
			treatData.quantity = DQData.GetHorseFoodCount(treatData.treatType.ToString());
			treatCount.text = treatData.quantity.ToString();
		}
		
		// At zero or below, the add button appears; otherwise the icon is enabled again and the
		// button is hidden.
		if (treatData.quantity <= 0)
		{
			addTreatBtn.SetActive (true);
		}
		
		else
		{
			treatData.image.enabled = true;
			addTreatBtn.SetActive (false);
		}
	}
}
