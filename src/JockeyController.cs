/*
 * Lets the player pick a jockey jacket design (1 to 13) and a colour palette, shows the choice on
 * thumbnails and on the jockey model, and switches the jockey's gender mesh. Selections are read
 * from and written back to the DQData user-data dictionary under jockeyJacket, jockeyColor,
 * jockeyGender and jockeyName. Start loads the saved values and paints every thumbnail. The first
 * Update then hides the design check marks and reapplies the saved design and colour, which lights
 * the right marks. Textures pass through the shared currentTexture field, so each LoadDesign must
 * run before the RefreshJockey that uses it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JockeyController : MonoBehaviour
{
	/// <summary>
	/// The jacket preview objects are shown while this component is enabled and hidden when it is
	/// disabled.
	/// </summary>
	public GameObject viewportJacket, 
		viewportJacketHolder, 
		jockey;
	/// <summary>
	/// These arrays are indexed from 0, while designs and palettes count from 1. sweaterCollect and
	/// checkDesigns need at least 13 entries, and checkColors needs at least 10.
	/// </summary>
	public GameObject[] sweaterCollect,
		checkColors,
		checkDesigns;
	public Mesh jockeyMale,
		jockeyFemale;
	public GameObject ponyTail;
	/// <summary>
	/// Any value other than exactly "Male", including null, selects the female mesh and shows the
	/// ponytail.
	/// </summary>
	public string jockeyGender = "Male";
	public UILabel jockeyName;
	public UISprite maleIconSprite, femaleIconSprite;
	
	/// <summary>
	/// Holds the last texture loaded by LoadDesign. RefreshJockey copies whatever is here onto the
	/// jockey.
	/// </summary>
	private Texture currentTexture;
	private int noShirtDesigns = 13;
	private int noShirtColors = 10;
	private int selectedDesign;
	private int selectedPalette;
	/// <summary>
	/// Set by HideCheckDesigns so the setup block in Update runs only once.
	/// </summary>
	private bool isHideCheckDesign = false;

	private void Awake ()
	{
	}
	
	private void OnEnable()
	{
		viewportJacket.SetActive (true);
		viewportJacketHolder.SetActive (true);
	}
	
	private void OnDisable ()
	{
		// Any exception from hiding the viewport objects is swallowed, so the rest of OnDisable
		// still runs.
		try
		{
			viewportJacket.SetActive (false);
			viewportJacketHolder.SetActive (false);
		}
		catch
		{
		}
		Dictionary<string, string> udata = DQData.getUdata ();
		string color = string.Empty;
		udata.TryGetValue ("jockeyColor", out color);
	}
	
	private void Start()
	{
		Dictionary<string, string> udata = DQData.getUdata ();
		string jockeyJacket = string.Empty,
			jockeyColor = string.Empty,
			jockeyName = string.Empty;
		udata.TryGetValue ("jockeyJacket", out jockeyJacket);
		udata.TryGetValue ("jockeyColor", out jockeyColor);
		udata.TryGetValue ("jockeyName", out jockeyName);
		this.jockeyName.text = jockeyName;
		// int.Parse throws on a missing or non-numeric stored value. An in-range number is kept
		// and an out-of-range one is clamped, so a stored 20 becomes design 13.
		selectedDesign = Mathf.Clamp(int.Parse (jockeyJacket), 1, noShirtDesigns);
		selectedPalette = Mathf.Clamp(int.Parse (jockeyColor), 1, 13);
		// Thumbnails are painted in selectedPalette, so it must be set before PopulateSweater
		// runs.
		PopulateSweater();
		GetJockeyGender ();
	}

	private void Update()
	{
		// This block runs on the first frame only. StartCoroutine executes HideCheckDesigns up to
		// its yield at once, so the flag is already true by the next frame. Reapplying the saved
		// design and colour then lights their check marks and saves them again.
		if(!isHideCheckDesign)
		{
			StartCoroutine(HideCheckDesigns());
			SelectShirtDesign(selectedDesign);
			SelectShirtColor(selectedPalette);
		}
		Dictionary<string, string> udata = DQData.getUdata ();
		string color = string.Empty;
		udata.TryGetValue ("jockeyColor", out color);
	}
	
	private IEnumerator HideCheckDesigns()
	{
		int index = 0;
		while(index < noShirtDesigns)
		{
			checkDesigns[index].SetActive(false);
			index ++;
		}
		isHideCheckDesign = true;
		yield return null;
	}
	
	/// <summary>
	/// Thumbnail i gets design i+1 in the current palette. For example, index 0 loads "jockey
	/// textures/jock1/" followed by the palette number.
	/// </summary>
	private void PopulateSweater()
	{
		for(int index = 0; index < noShirtDesigns; index ++)
		{
			LoadDesign(index, index + 1, selectedPalette);
		}
	}
	
	/// <summary>
	/// After the loop, currentTexture holds design 13. The selected design is therefore loaded
	/// again, into its own thumbnail, before RefreshJockey applies it. Example: design 4 with
	/// palette 2 reloads jock4/2 into sweaterCollect[3].
	/// </summary>
	private void ChangePalette()
	{
		for(int index = 0; index < noShirtDesigns; index ++)
		{
			LoadDesign(index, index + 1, selectedPalette);
		}
		LoadDesign ((selectedDesign - 1), selectedDesign, selectedPalette);
		RefreshJockey ();
	}
	
	private void LoadDesign( int index, int design, int palette)
	{
		//load the design shirt
		currentTexture = Resources.Load("jockey textures/jock" + design + "/" + palette, typeof(Texture)) as Texture;
		
		// An index of -1 only sets currentTexture and leaves every thumbnail untouched.
		if(index != -1)
		{
			//Display in shirt designs
			sweaterCollect[index].GetComponent<Renderer>().material.SetTexture("_MainTex", currentTexture);
		}
	}
	
	private void RefreshJockey()
	{
		jockey.GetComponent<Renderer>().material.SetTexture("_MainTex", currentTexture);
	}
	
	//Color 1
	private void ClickButtonColor1()
	{
		SelectShirtColor(1);
	}
	
	//Color 2
	private void ClickButtonColor2()
	{
		SelectShirtColor(2);
	}
	
	//Color 6
	private void ClickButtonColor6()
	{
		// Button numbers and palette numbers differ for four buttons: Color6 picks palette 3,
		// Color8 picks 5, Color3 picks 6 and Color5 picks 8.
		SelectShirtColor(3);
	}
	
	//Color 4
	private void ClickButtonColor4()
	{
		SelectShirtColor(4);
	}
	
	//Color 8
	private void ClickButtonColor8()
	{
		SelectShirtColor(5);
	}
	
	//Color 3
	private void ClickButtonColor3()
	{
		SelectShirtColor(6);
	}
	
	//Color 7
	private void ClickButtonColor7()
	{
		SelectShirtColor(7);
	}
	
	//Color 5
	private void ClickButtonColor5()
	{
		SelectShirtColor(8);
	}
	
	//Color 9
	private void ClickButtonColor9()
	{
		SelectShirtColor(9);
	}
	
	//Color 10
	private void ClickButtonColor10()
	{
		SelectShirtColor(10);
	}
	
	private void SelectShirtColor(int numColor)
	{
		// The colour is stored before ChangePalette redraws, and stored again together with the
		// design by SaveInPlayerPrefs.
		DQData.UpdateUsersData ("jockeyColor", numColor.ToString(), "string");
		selectedPalette = numColor;
		ChangePalette();
		
		// Maps each of the four swapped palettes back to its button's mark. For example, palette 3
		// lights checkColors[5], which belongs to the Color6 button.
		switch(numColor)
		{
			case 3:
				ShowCheckInColorButton(6);
				break;
			case 5:
				ShowCheckInColorButton(8);
				break;
			case 6:
				ShowCheckInColorButton(3);
				break;
			case 8:
				ShowCheckInColorButton(5);
				break;
			default:
				ShowCheckInColorButton(numColor);
				break;
		}
		
		SaveInPlayerPrefs();
	}
	
	/// <summary>
	/// Clears the first noShirtColors marks and lights entry i-1, so i must be 1 to 10.
	/// </summary>
	private void ShowCheckInColorButton(int i)
	{
		for(int index = 0; index < noShirtColors; index ++)
		{
			checkColors[index].SetActive(false);
		}
		checkColors[(i-1)].SetActive(true);
	}
	
	private void SaveInPlayerPrefs()
	{
		DQData.UpdateUsersData ("jockeyJacket", selectedDesign.ToString(), "string");
		DQData.UpdateUsersData ("jockeyColor", selectedPalette.ToString(), "string");
	}
	
	//Design 1
	private void ClickButtonDesign1()
	{
		SelectShirtDesign(1);
	}
	
	//Design 2
	private void ClickButtonDesign2()
	{
		SelectShirtDesign(2);
	}
	
	//Design 3
	private void ClickButtonDesign3()
	{
		SelectShirtDesign(3);
	}
	
	//Design 4
	private void ClickButtonDesign4()
	{
		SelectShirtDesign(4);
	}
	
	//Design 5
	private void ClickButtonDesign5()
	{
		SelectShirtDesign(5);
	}
	
	//Design 6
	private void ClickButtonDesign6()
	{
		SelectShirtDesign(6);
	}
	
	//Design 7
	private void ClickButtonDesign7()
	{
		SelectShirtDesign(7);
	}
	
	//Design 8
	private void ClickButtonDesign8()
	{
		SelectShirtDesign(8);
	}
	
	//Design 9
	private void ClickButtonDesign9()
	{
		SelectShirtDesign(9);
	}
	
	//Design 10
	private void ClickButtonDesign10()
	{
		SelectShirtDesign(10);
	}
	
	//Design 11
	private void ClickButtonDesign11()
	{
		SelectShirtDesign(11);
	}
	
	//Design 12
	private void ClickButtonDesign12()
	{
		SelectShirtDesign(12);
	}
	
	//Design 13
	private void ClickButtonDesign13()
	{
		SelectShirtDesign(13);
	}
	
	/// <summary>
	/// The design is written to user data first, then both values are read back and parsed. This
	/// also refreshes selectedPalette from the stored colour.
	/// </summary>
	private void SelectShirtDesign(int numDesign)
	{
		DQData.UpdateUsersData ("jockeyJacket", numDesign.ToString(), "string");
		Dictionary<string, string> udata = DQData.getUdata ();
		string jockeyJacket = string.Empty,
			jockeyColor = string.Empty;
		udata.TryGetValue ("jockeyJacket", out jockeyJacket);
		udata.TryGetValue ("jockeyColor", out jockeyColor);
		selectedDesign = int.Parse(jockeyJacket);
		selectedPalette = int.Parse(jockeyColor);
		// Leaves the thumbnails alone, because only a palette change alters them.
		LoadDesign(-1, selectedDesign, selectedPalette);
		RefreshJockey();
		ShowCheckInDesignButton(numDesign);
		SaveInPlayerPrefs();
	}
	
	/// <summary>
	/// Unlike the colour marks, this loop clears the whole checkDesigns array. i must still point
	/// inside it.
	/// </summary>
	private void ShowCheckInDesignButton(int i)
	{
		for(int index = 0; index < checkDesigns.Length; index ++)
		{
			checkDesigns[index].SetActive(false);
		}
		checkDesigns[(i-1)].SetActive(true);
	}
	
	public void LoadItemsScene()
	{
		// Set in a static field so the Items scene can read it after the load.
		TabActiveController.tabToShow = "jockey";
		SceneLoader.LoadLevel("Items");
	}
	
	private void GetJockeyGender()
	{
		Dictionary<string, string> udata = DQData.getUdata ();
		string jstate = string.Empty;
		// A missing key leaves jstate null, which UpdateJockeyGender treats as female.
		udata.TryGetValue ("jockeyGender", out jstate);
		jockeyGender = jstate;
		UpdateJockeyGender();
	}
	
	private void ChangeGender(string gender)
	{
		jockeyGender = gender;
		UpdateJockeyGender();
	}
	
	void UpdateJockeyGender()
	{
		jockey.GetComponent<SkinnedMeshRenderer>().sharedMesh = jockeyGender == "Male" ? jockeyMale : jockeyFemale;
		ponyTail.SetActive(jockeyGender != "Male");
		
		if(jockeyGender == "Male")
		{
			femaleIconSprite.alpha = 0.3f;
			maleIconSprite.alpha = 1f;
		}
		else
		{
			maleIconSprite.alpha = 0.3f;
			femaleIconSprite.alpha = 1f;
		}
		// The gender is stored on every update, including the one made at startup.
		DQData.UpdateUsersData ("jockeyGender", jockeyGender, "string");
	}
	
	void UpdateJockeyName(string name)
	{
		// Only stores the name; the jockeyName label is not changed here.
		DQData.UpdateUsersData ("jockeyName", name, "string");
	}
}
