/*
 * Shows the player's stable and sells upgrades for diamonds. On enable it reads the user data and
 * finds the owned Stable by its xmlStr. It then reprices every tier relative to what is owned and
 * marks each StableSelection as bought, current or unbought. A click stores the chosen index and
 * opens a confirm dialog whose buttons call back into this object by method name. A purchase
 * writes the new stableType, deducts diamonds and rebuilds the display. In the editor, renaming
 * the stable also works as a developer command line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;

public class StableController : MonoBehaviour
{
	public UILabel stableName;
	public UISprite stableSprite;
	
	public Stable[] theStables;
	public StableSelection[] stableSelections;
	
	public UICenterOnChildCustom selectionPanel;

	private Stable userStable;
	private int beingPurchasedStable;

	private Dictionary<string, string> userData;

	/// <summary>
	/// These are cumulative tier prices. stableSelections needs at least five entries and
	/// theStables at most five, since both are indexed against this array.
	/// </summary>
	private int[] originalPricing = new int[5] {0, 100, 200, 450, 900};
	private int[] updatedPricing;
	
	#region mono
	private void OnEnable()
	{
		UpdateStableDisplay();
	}
	#endregion

	#region private methods
	// Set display appropriate to the user's stable
	private void UpdateStableDisplay()
	{
		GetUserStable();

		// userData must hold "stableName", and GetUserStable must have found a matching stable, or
		// these lines throw.
		this.stableName.text = userData["stableName"];
		this.stableSprite.spriteName = userStable.spriteName;
		UpdatePricing();
		HighlightBoughtStable();
	}

	// Retrieve the user's current stable
	private void GetUserStable()
	{
		this.userData = DQData.getUdata();

		// The "stableType" key must exist, because the indexer throws when it is missing.
		string retrievedStable = userData["stableType"];
		if(string.IsNullOrEmpty(retrievedStable))
		{
			// user is still using the slowed starter stable
			retrievedStable = "starter";
		}

		// If no entry matches, userStable keeps whatever value it had before.
		foreach(Stable item in this.theStables)
		{
			if(item.xmlStr == retrievedStable)
			{
				this.userStable = item;
				break;
			}
		}
	}

	// Updates the price for each stable depending on the original pricing
	// and what stable the user has already bought
	private void UpdatePricing()
	{
		int boughtCounter = 0;
		this.updatedPricing = new int[this.originalPricing.Length];
		for(int i = 0, length = this.originalPricing.Length; i < length; i++)
		{
			this.updatedPricing[i] = this.originalPricing[i];
		}

		// iterate threough this.theStables to find the matching stable of this.userStable
		for(int i = 0, length = this.theStables.Length; i < length; i++)
		{
			// as you go through the loop, count how many have been bought
			boughtCounter++;
			// boughtCounter ends at the owned stable's index plus one. When nothing matches, it
			// ends at theStables.Length.
			if(this.userStable == this.theStables[i])
			{
				// this is the user's bought stable
				this.stableSelections[i].Current();
				break;
			}
		}

		// have to deduct previous stables from the updatedPricing of the new pricing
		int fullCost = 0;
		// Example: owning index 2 gives boughtCounter 3 and fullCost 0 + 100 + 200 = 300. The
		// prices become -300, -200, -100, 150 and 600, so the next tier costs 450 - 300 = 150.
		// Owned tiers get negative numbers, but Bought and Current hide their price objects.
		for(int i = 0; i < boughtCounter; i++)
		{
			fullCost += this.originalPricing[i];
		}

		// now deduct to updated pricing based on bought stables
		for(int i = 0, length = this.originalPricing.Length; i < length; i++)
		{
			// iterate through this.updatedPricing to set the value to be equal to this.originalPricing - bought items
			this.updatedPricing[i] -= fullCost;
			this.stableSelections[i].UpdatePrice(this.updatedPricing[i]);
		}
	}

	private void HighlightBoughtStable()
	{
		// Create a flag to make sure the currentmost stable selection isn't overwritten
		bool triggerBought = true;
		// See where this.userStable matches in this.theStables, and SetActive(true) on the appropriate Selection
		for(int i = 0, length = this.theStables.Length; i < length; i++)
		{
			// Iterate from first array item to last, going deeper in purchased levels as it matches
			if(this.userStable == this.theStables[i])
			{
				// set the matching index in the selection panel to the current of the ones bought
				this.stableSelections[i].Current();

				// scroll UIPanel to that height
				StartCoroutine(this.CenterSelectionPanel(this.stableSelections[i].transform));

				// Clearing the flag sends every later stable to Unbought; every earlier one was
				// marked Bought.
				triggerBought = false;
			}
			else if(triggerBought)
			{
				this.stableSelections[i].Bought();
			}
			else
			{
				this.stableSelections[i].Unbought();
			}
		}
	}
	#endregion

	#region coroutines
	private IEnumerator CenterSelectionPanel(Transform centerOn)
	{
		// Recentering waits for the end of the frame instead of running during the enable pass.
		yield return new WaitForEndOfFrame();
		this.selectionPanel.RecenterOn(centerOn);
	}
	#endregion

	#region interaction methods
	private void MoveRight()
	{
		this.selectionPanel.MoveNext();
	}
	
	private void MoveLeft()
	{
		this.selectionPanel.MovePrev();
	}

	/// <summary>
	/// User interaction method, StableClick will direct to BuyStable method to purchase the selected horse stable
	/// </summary>
	/// <param name="stableObjectStr">A string representing the integer value of the stable position in the array.</param>
	private void StableClick(string stableObjectStr)
	{
		// The argument is an index into theStables and updatedPricing. Text that is not a number
		// throws, and so does an index outside the arrays. updatedPricing exists only after
		// UpdatePricing has run.
		this.beingPurchasedStable = int.Parse(stableObjectStr);

		int price = this.updatedPricing[this.beingPurchasedStable];

		if(DiamondsController.GetDiamonds() >= price)
		{
			// The callback strings "BuyStable", "CancelBuyStable" and, below, "ShowBuyDiamonds"
			// name methods of this class. Renaming those methods disconnects the dialog buttons.
			DSGlobals.ShowDialogBox(this.gameObject, this.gameObject, "BuyStable", "CancelBuyStable", "OK", 
				"Cancel", "Buy Stable", "Do you want to buy this item for " + price + " diamonds?", DialogBox.Dialogs.YesNo);
		}
		else
		{
			DSGlobals.ShowDialogBox(this.gameObject, this.gameObject, "ShowBuyDiamonds", "CancelBuyStable", "OK", 
				"Cancel", "Not Enough Diamonds", "You do not have enough diamonds to purchase this stable. Add Diamonds?", DialogBox.Dialogs.YesNo);
		}
	}
	
	/// <summary>
	/// Update the stable type of user; deduct the diamonds; refresh the stable display.
	/// </summary>
	private void BuyStable()
	{
		// stableType is written first so that the refresh below reads the new stable.
		DQData.UpdateUsersData("stableType", this.theStables[this.beingPurchasedStable].xmlStr, "string");

		// The price must be read here, before UpdateStableDisplay rebuilds updatedPricing relative
		// to the newly owned stable.
		DiamondsController.DeductDiamonds(this.updatedPricing[this.beingPurchasedStable]);

		UpdateStableDisplay();
	}

	private void CancelBuyStable()
	{
		return;
	}
	
	/// <summary>
	/// Shows the add diamonds dialog.
	/// </summary>
	private void ShowBuyDiamonds()
	{
		DSGlobals.ShowAddDiamondsDialog(this.gameObject);
	}

	private void UpdateStableName(string stableName)
	{
		string cheatSig = "tapsy_cheat ";

		// The developer commands run only in the editor; anywhere else the text is the stable's name.
		if(Application.isEditor && stableName.StartsWith(cheatSig))
		{
			// Example: "tapsy_cheat coin 50" leaves "coin 50", giving operation "coin" and value
			// "50". Commands that parse value throw when it is missing or not a number.
			string command = stableName.Replace(cheatSig, string.Empty);
			string[] commands = command.Split(' ');
			string operation = string.Empty;
			string value = string.Empty;

			if(commands.Length >= 1)
				operation = commands[0];
			if(commands.Length >= 2)
				value = commands[1];

			switch(operation)
			{
				case "coin":
					int coinsToAdd = int.Parse(value);
					CoinsController.AddCoins(coinsToAdd);
					break;

				case "diamond":
					int diamondsToAdd = int.Parse(value);
					DiamondsController.AddDiamonds(diamondsToAdd);
					break;

				case "rest_time":
					float timeReduce = float.Parse(value);
					SelectedHorse.DeductRemainingRestTime(timeReduce);
					break;

				case "reset_xml":
					string xmlPath = DQData.GetOldDocumentsPath() + "UserData.xml";
					File.Delete(xmlPath);
					SceneLoader.LoadLevel("Initializer");
					break;

				case "-durability":
					SelectedHorse.DeductEquipmentDurability(int.Parse(value));
					break;
				
				case "load_race":
					string[] raceScene = new string[6] {
						"betty-lamar",
						"carlyle-classic",
						"derby-cup",
						"johnwhitney-stakes",
						"ocala-oaks",
						"royal-baron"
					};
					// The index must be 0 to 5 to select one of the six scene names.
					int index = int.Parse(value);
					SceneLoader.LoadLevel(raceScene[index]);
					break;

				case "reset_all":
					string saveGamePath = DQData.GetOldDocumentsPath() + "UserData.xml";
					File.Delete(saveGamePath);
					// Unlike reset_xml, this also clears every PlayerPrefs key, including the
					// not_first_run key that GameInitializer checks.
					PlayerPrefs.DeleteAll();
					SceneLoader.LoadLevel("Initializer");
					break;
			}
		}

		else
			DQData.UpdateUsersData ("stableName", stableName, "string");

	}
	#endregion
}
