using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Screen for picking the two breeding parents, left and right, each from either the stock horses
/// or the player's own horses, and previewing each one's texture, names and six stats.
/// </summary>
public class BreedingParentSelectorUIController : MonoBehaviour
{
	///////////////////////////////////////////////////////PUBLIC PROPERTIES///////////////////////////////////////////////////////
	public BreedingParentSelector breedingScript;	//the main breeding parent script to be connected
	
	public string[] horseAnimations;
	
	public GameObject backButton;
	public GameObject popupHolder;
	
	public UIGrid leftTabs;
	public UIGrid rightTabs;
	
	public GameObject tabUserLeft;
	public GameObject tabUserRight;
	
	public UISprite tabBgStockLeft;
	public UISprite tabBgStockRight;
	public UISprite tabBgUserLeft;
	public UISprite tabBgUserRight;
	
	public Color tabActiveColor;
	public Color tabInactiveColor;
	
	public Renderer leftHorseRenderer;	//the renderer for the left horse preview
	public Animation leftHorseAnim;
	public UILabel leftStableName;		//the label for the left horse stable name
	public UILabel leftHorseName;		//the label for the left horse name
	public UILabel leftPlayerName;		//the label for the left horse owner
	
	public UISliderTween leftBurst;		//the slider for the left horse
	public UISliderTween leftStarter;	//the slider for the left horse
	public UISliderTween leftCompetitor;//the slider for the left horse
	public UISliderTween leftLeader;	//the slider for the left horse
	public UISliderTween leftCloser;	//the slider for the left horse
	public UISliderTween leftEndurance;	//the slider for the left horse
	
	public Renderer rightHorseRenderer;	//the renderer for the right horse preview
	public Animation rightHorseAnim;
	public UILabel rightStableName;		//the label for the right horse stable name
	public UILabel rightHorseName;		//the label for the right horse name
	public UILabel rightPlayerName;		//the label for the right horse owner
	
	public UISliderTween rightBurst;	//the slider for the right horse
	public UISliderTween rightStarter;	//the slider for the right horse
	public UISliderTween rightCompetitor;//the slider for the right horse
	public UISliderTween rightLeader;	//the slider for the right horse
	public UISliderTween rightCloser;	//the slider for the right horse
	public UISliderTween rightEndurance;//the slider for the right horse
	
	
	///////////////////////////////////////////////////////PRIVATE PROPERTIES//////////////////////////////////////////////////////
	private BreedingData leftHorseData;
	private BreedingData rightHorseData;
	
	private bool useStockLeft = false;
	private bool useStockRight = false;
	
	/// <summary>
	/// Highest horse count each stable type allows before breeding needs an upgrade; a stable type
	/// missing from this table throws in UIInitialize.
	/// </summary>
	private Dictionary<string, int> stableCapacity = new Dictionary<string, int>()
	{
		{"starter", 1},
		{"small", 4},
		{"medium", 8},
		{"large", 20}, 
		{"pro", 999999999},
	};


	///////////////////////////////////////////////////////MONOBEHAVIOUR CORE FUNCTIONS///////////////////////////////////////////////////////
	// Use this for initialization
	void Start()
	{
		// The breeding script must be initialized before UIInitialize asks it which sides have
		// user horses and loads horse lists.
		breedingScript.Initialize ();
		UIInitialize ();
	}
	
	#region UI initializer
	private void UIInitialize()
	{
		//check if the player has left any horse on his account to decide if he needs to use the stock horses or his own horses for breeding
		List<Dictionary<string, string>> data = DQData.getHorseList ();
		// A null horse list counts as zero horses, which hides the back button and tests capacity
		// against zero.
		int count = 0;
		if(data != null)
			count = data.Count;
		
		
		if(count > 0)
			backButton.SetActive(true);
		else
			backButton.SetActive(false);		//players cant go back to horse list if they hav no horses left
		
		// A side with no usable user horse hides its user tab and is forced onto stock horses.
		if(breedingScript.UserHasLeftHorse())
		{
			tabUserLeft.SetActive(true);
			useStockLeft = false;
		}
		else
		{
			tabUserLeft.SetActive (false);
			useStockLeft = true;
		}
		
		if(breedingScript.UserHasRightHorse())
		{
			tabUserRight.SetActive(true);
			useStockRight = false;
		}
		else
		{
			tabUserRight.SetActive (false);
			useStockRight = true;
		}
		
		// Tabs were shown or hidden above, so the grids are repositioned to close any gaps.
		leftTabs.Reposition ();
		rightTabs.Reposition ();
		
		//check here if the player has unlocked the stable required for breeding more horses
		Dictionary<string, string> udata = DQData.getUdata();
		string stableType = udata["stableType"];
		// With a starter stable (capacity 1) and one horse, 1 <= 1 so the upgrade dialog opens;
		// its OK sends the player back to the stable window.
		if(stableCapacity[stableType] <= count)
			DSGlobals.ShowDialogBox(popupHolder, gameObject, "BackToStable", "OK", "Stable Upgrade Required", "You need a bigger stable to breed more horses.");
		
		RefreshHorses ();
	}

	/// <summary>
	/// Reloads both sides from the current stock or user choice and shows the first horse on each;
	/// breeding data is cleared first so lists from the previous choice are not mixed in.
	/// </summary>
	private void RefreshHorses()
	{
		breedingScript.ClearBreedingData ();
		
		//load the list of horse per settings
		if(useStockLeft)
			breedingScript.LoadLeftStockHorses ();
		else
			breedingScript.LoadLeftUserHorses ();
		if(useStockRight)
			breedingScript.LoadRightStockHorses ();
		else
			breedingScript.LoadRightUserHorses ();
		
		//setup status of tabs
		tabBgStockLeft.color = useStockLeft ? tabActiveColor : tabInactiveColor;
		tabBgStockRight.color = useStockRight ? tabActiveColor : tabInactiveColor;
		tabBgUserLeft.color = !useStockLeft ? tabActiveColor : tabInactiveColor;
		tabBgUserRight.color = !useStockRight ? tabActiveColor : tabInactiveColor;
		
		//load 1st data
		LoadLeftPrevHorse ();
		// Both sides are loaded through the Prev getters to show the first entry after a reload.
		LoadRightPrevHorse ();
	}

	
	private void LoadLeftPrevHorse()
	{
		leftHorseData = breedingScript.GetLeftPrevData ();
		UpdateLeftData ();
	}
	private void LoadLeftNextHorse()
	{
		leftHorseData = breedingScript.GetLeftNextData ();
		UpdateLeftData ();
	}

	/// <summary>
	/// Stats are divided by 100 to fit the 0..1 slider range, so a burst of 75 shows as 0.75.
	/// </summary>
	private void UpdateLeftData()
	{
		leftHorseRenderer.material.mainTexture = Resources.Load("horse textures/"+ leftHorseData.horseTexIndex) as Texture;
		leftStableName.text = leftHorseData.stablename;
		leftHorseName.text = leftHorseData.horseName;
		leftPlayerName.text = leftHorseData.playerName;
		
		leftBurst.Go (leftHorseData.stats.burst/100f);
		leftStarter.Go (leftHorseData.stats.starter/100f);
		leftCompetitor.Go (leftHorseData.stats.competitor/100f);
		leftLeader.Go (leftHorseData.stats.leader/100f);
		leftCloser.Go (leftHorseData.stats.closer/100f);
		leftEndurance.Go (leftHorseData.stats.endurance/100f);
		
		// A random animation starting at a random time keeps the two previews from moving in step.
		string animString = horseAnimations[UnityEngine.Random.Range(0, horseAnimations.Length)];
        leftHorseAnim.Play(animString);
        leftHorseAnim[animString].time = UnityEngine.Random.Range(0 , leftHorseAnim[animString].length);
	}

	
	private void LoadRightPrevHorse()
	{
		rightHorseData = breedingScript.GetRightPrevData ();
		UpdateRightData ();
	}
	
	private void LoadRightNextHorse()
	{
		rightHorseData = breedingScript.GetRightNextData ();
		UpdateRightData ();
	}

	
	private void UpdateRightData()
	{
		rightHorseRenderer.material.mainTexture = Resources.Load("horse textures/"+ rightHorseData.horseTexIndex) as Texture;
		rightStableName.text = rightHorseData.stablename;
		rightHorseName.text = rightHorseData.horseName;
		rightPlayerName.text = rightHorseData.playerName;
		
		rightBurst.Go (rightHorseData.stats.burst/100f);
		rightStarter.Go (rightHorseData.stats.starter/100f);
		rightCompetitor.Go (rightHorseData.stats.competitor/100f);
		rightLeader.Go (rightHorseData.stats.leader/100f);
		rightCloser.Go (rightHorseData.stats.closer/100f);
		rightEndurance.Go (rightHorseData.stats.endurance/100f);
		
		string animString = horseAnimations[UnityEngine.Random.Range(0, horseAnimations.Length)];
        rightHorseAnim.Play(animString);
        rightHorseAnim[animString].time = UnityEngine.Random.Range(0 , rightHorseAnim[animString].length);
	}
	
	#endregion
	
	#region scene transition
	private void BackToHorses()
	{
		SceneLoader.LoadLevel ("Horses");
	}
	
	private void BackToStable()
	{
		// The Horses scene reads this tab name to open the stable window on arrival.
		UIWindowButtonCustom.tabToOpen = "WindowStable";
		SceneLoader.LoadLevel ("Horses");
	}
	
	private void CheckAndLoadBreedingResults()
	{
		//check if user has enough coins to do breeding
		if(CoinsController.GetCoins() < 1500)
		{
			DSGlobals.ShowDialogBox(gameObject, gameObject, "BackToHorses", "OK", "Not Enough Coins", "You must have atleast 1500 coins in order to breed a new horse.");
		}
		else
		{
			//ok basic criteria met, load next scene
			SceneLoader.LoadLevel ("NewHorse");
		}
	}
	#endregion


	#region checkAndBreed related
	/// <summary>
	/// Called with "1" to use stock horses; any other string selects the player's own horses.
	/// </summary>
	private void UpdateStockUsageLeft(string useStock)
	{
		useStockLeft = useStock == "1" ? true : false;
		RefreshHorses ();
	}
	
	private void UpdateStockUsageRight(string useStock)
	{
		useStockRight = useStock == "1" ? true : false;
		RefreshHorses ();
	}
	#endregion
}
