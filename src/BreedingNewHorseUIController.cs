/*
 * Drives the new-foal screen. Start picks the defaults (random gender, skin "00"), stamps today's
 * date and breeds stats from the static parents chosen by BreedingParentSelector, so those parents
 * must be set first. ValidateAndSave prices the options and asks for confirmation. ConfirmYes
 * resolves any random choices, charges coins, reveals the horse and locks further choices through
 * horseSaved, then prompts for a name after a delay. HorseNameSet stores a non-blank name, and
 * SaveHorse persists the horse and leaves for the Horses scene or shows an error dialog.
 */
using UnityEngine;
using System;

public class BreedingNewHorseUIController : MonoBehaviour {

	public BreedingNewHorse breedingDataScript;
	public UILabel horseNameLabel;
	public Collider horseNameInputCollider;
	public UILabel bornDateLabel;
	public UILabel genderLabel;
	public GameObject[] genderCheckMarks;
	public GameObject[] horseSkinCheckMarks;
	public GameObject[] horseSkinPrices;
	public GameObject[] coinIcons;

	public GameObject OkButton;
	public Renderer horseRenderer;
	public Animation horseAnim;
	public GameObject particleObj;
	public UISliderTween burst;
	public UISliderTween starter;
	public UISliderTween competitor;
	public UISliderTween leader;
	public UISliderTween closer;
	public UISliderTween endurance;
	public GameObject backButton;
	public GameObject chatButton;
	public GameObject horsesButton;
	public UIGrid footerGrid;
	
	public GameObject popupParent;
	public UICenterOnChildCustom horseSkinCenterer;
	
	public UIInput horseNameTextfield;
	
	//-data
	private string setGender;
	private string setSkin;
	private string setName;
	private string setBornDate;
	private HorseStats setStats;
	
	/// <summary>
	/// Once true, SetGender and SetHorseSkin return without changes, freezing the bred horse's
	/// look.
	/// </summary>
	private bool horseSaved = false;
	
	//--prices
	private int breedingPrice = 1500;
	/// <summary>
	/// Example: a chosen skin plus a chosen gender cost 1500 + 1000 + 100 = 2600 coins, while
	/// keeping both defaults costs 1500.
	/// </summary>
	private int chooseHorseSkinPrice = 1000;
	private int chooseGenderPrice = 100;
	
	
	void Start(){
		SetGender("Random");
		SetHorseSkin("00");
		setName = string.Empty;
		setBornDate = DateTime.Now.ToString("yyyy.MM.dd");
		
		// Throws if either static parent is still null when this screen starts.
		setStats = HorseStats.BreedFromStats(BreedingParentSelector.leftParent.stats, BreedingParentSelector.rightParent.stats);
		
		bornDateLabel.text = setBornDate;
		genderLabel.text = setGender;
	}
	
	void SetGender(string gender){
		//return if horse successfully saved
		if(horseSaved){return;}
		
		// Clears every mark first so at most one shows; an unmatched gender string leaves none
		// active but is still stored.
		foreach(GameObject go in genderCheckMarks){
			go.SetActive(false);
		}
		
		switch(gender){
		case "Random":
			genderCheckMarks[0].SetActive(true);
			break;
		case "Male":
			genderCheckMarks[1].SetActive(true);
			break;
		case "Female":
			genderCheckMarks[2].SetActive(true);
			break;
		}
		
		setGender = gender;
		genderLabel.text = gender;
	}
	
	void SetHorseSkin(string horseIndex){
		//return if horse successfully saved
		if(horseSaved){return;}
		
		
		
		setSkin = horseIndex;
		// int.Parse throws on non-numeric text; an index at or past the check-mark count is stored
		// but shows no mark.
		int index = int.Parse(horseIndex);
		foreach(GameObject go in horseSkinCheckMarks){
			go.SetActive(false);
		}
		if(index < horseSkinCheckMarks.Length){
			horseSkinCheckMarks[index].SetActive(true);
		}
	}
	
	/// <summary>
	/// Uses the same total that ConfirmYes deducts; with enough coins it opens a Yes/No dialog that
	/// passes the method names ConfirmYes and ConfirmNo.
	/// </summary>
	void ValidateAndSave (){
		int totalCost = breedingPrice;
		if(setSkin != "00"){
			totalCost += chooseHorseSkinPrice;
		}
		if(setGender != "Random"){
			totalCost += chooseGenderPrice;
		}
		
		if(CoinsController.GetCoins() < totalCost){
			DSGlobals.ShowDialogBox(popupParent, this.gameObject, string.Empty, "OK", "Not Enough Coins", "You have insufficient coins. You need " + totalCost.ToString() 
				+ " coins to breed a horse.");
			return;
		}
		
		DSGlobals.ShowDialogBox (popupParent, this.gameObject, "ConfirmYes", "ConfirmNo", "Confirm", "Cancel", "Confirm", 
			"Are you sure you want to breed your new horse with these options? " +
			"\nName: " + setName +
			"\nGender: " + setGender, 
			DialogBox.Dialogs.YesNo);
	}
	
	void ConfirmYes(){
		// The cost is computed before the random picks below, so a randomly resolved gender or
		// skin is still charged at the default price.
		int totalCost = breedingPrice;
		
		if(setSkin != "00"){
			totalCost += chooseHorseSkinPrice;
		}
		if(setGender != "Random"){
			totalCost += chooseGenderPrice;
		}
		
		if(setGender == "Random"){
			// Integer Random.Range excludes its maximum, so this yields 0 or 1, an even split.
			string chosenGender = UnityEngine.Random.Range(0, 2) > 0 ? "Male" : "Female";
			
			SetGender(chosenGender);
		}
		
		if(setSkin == "00"){
			// About a 1% chance of skin 16–20, otherwise 01–14; "00" padding turns 7 into "07".
			if(UnityEngine.Random.Range(0f, 100f) < 1f){
				SetHorseSkin(UnityEngine.Random.Range(16, 21).ToString("00"));
			}
			else{
				SetHorseSkin(UnityEngine.Random.Range(1, 15).ToString("00"));
			}
		}
		
		CoinsController.DeductCoins(totalCost);
		
		// Set only after the random picks, because both setters ignore calls once it is true.
		horseSaved = true;
		
		// Drops the padding, so "07" becomes "7", which forms the texture path "horse textures/7".
		string chosenSkin = int.Parse(setSkin).ToString();
		horseRenderer.material.mainTexture = Resources.Load("horse textures/" + chosenSkin) as Texture;
		horseAnim.Play();
		particleObj.SetActive(true);
		
		// Each stat is scaled by 1/100 for the slider, e.g. 65 becomes 0.65.
		burst.Go(setStats.burst/100f);
		starter.Go(setStats.starter/100f);
		competitor.Go(setStats.competitor/100f);
		leader.Go(setStats.leader/100f);
		closer.Go(setStats.closer/100f);
		endurance.Go(setStats.endurance/100f);
		
		OkButton.SetActive(false);
		backButton.SetActive(false);
		chatButton.SetActive(false);
		
		// Centers on the child named by the padded string, e.g. "07"; skipped for indices beyond
		// the check marks.
		if(int.Parse(setSkin) < horseSkinCheckMarks.Length){
			horseSkinCenterer.RecenterOn(horseSkinCenterer.gameObject.transform.Find(setSkin));
		}
		
		foreach(GameObject go in horseSkinPrices){
			go.SetActive(false);
		}
		
		foreach(GameObject go in coinIcons){
			go.SetActive (false);
		}
		
		// Shows the name field two seconds later, while the animation and sliders play.
		Invoke("UserInputName", 2);
		
		//** advertisement: after breeding
		PluginsController.ShowAds(PluginsController.AFTER_BREEDING);
	}
	
	void ConfirmNo(){
	}
	
	void UserInputName(){
		horseNameLabel.gameObject.SetActive(true);
		horseNameTextfield.gameObject.SetActive(true);
		horseNameTextfield.selected = true;
	}
	
	void HorseNameSet(string name){
		// Whitespace-only names reopen the prompt through UserInputName; accepted names are stored
		// untrimmed.
		if(!string.IsNullOrEmpty(name.Trim())){
			setName = name;
			horsesButton.SetActive(true);
			footerGrid.Reposition();
		}
		else{
			DSGlobals.ShowDialogBox(popupParent, this.gameObject, "UserInputName", "OK", "Empty Name", "Unable to save horse. Please specify a name.");
		}
	}
	
	void SaveHorse(){
		string gender = setGender;
		// Sends the unpadded skin; every status other than "success" shows a dialog and keeps the
		// player on this screen.
		string skin = int.Parse(setSkin).ToString();
		string status = breedingDataScript.SaveNewBredHorse(setName, setStats, skin, setBornDate, gender);
		
		if(status == "success"){
			SceneLoader.LoadLevel("Horses");
		}
		else if(status == "duplicate"){
			DSGlobals.ShowDialogBox(popupParent, this.gameObject, string.Empty, "OK", "Duplicate Name", "Unable to save horse. Horse name already exists.");
		}
		else{
			DSGlobals.ShowDialogBox(popupParent, this.gameObject, string.Empty, "OK", "Unknown error", "Unable to save horse. Unexpected error occured.");
		}
	}
	
	void OpenChat (){
	}
}
