/*
 * Browser for the player's own horses. Start builds a list of name, skin and gender from the
 * stored horse list, points the index at the horse already held in SelectedHorse, then redraws
 * every 0.7 seconds. UpdateHorseData writes the chosen entry back into SelectedHorse and refreshes
 * its data before reading energy, mood and health for the sliders, so other screens see the
 * browsed horse as selected. Previous and next stop at the ends instead of wrapping.
 */
using UnityEngine;
using System.Collections.Generic;

public class HorseSelector : MonoBehaviour
{
	public UILabel horseName;
	public UISprite horseGenderSprite;
	public Renderer horseRenderer;
	public Animation horseAnim;
	public UISliderTween energy;
	public UISliderTween happiness;
	public UISliderTween health;
	public UISprite energyBarSprite;
	private List<HorseData> horses = new List<HorseData> ();
	private GameObject parentContainerHolder;
	public GameObject[] arrowButtons;

	/// <summary>
	/// Static, so the index is shared by all instances and keeps its value across scene loads.
	/// </summary>
	public static int currentHorseIndex = 0;
	
	void Start ()
	{
		parentContainerHolder = GameObject.Find ("Main.anchor.center");
		GetAllHorses ();
		UpdateHorseData ();
		// The repeat lets the energy bar follow the rest timer without any input.
		InvokeRepeating ("UpdateHorseData", .7f, .7f);
	}
	
	void GetAllHorses ()
	{
		List<Dictionary<string, string>> horseData = DQData.getHorseList();
		
		if(horseData.Count > 0)
		{
			// With a single horse both arrows are hidden, because there is nothing to step to.
			if(horseData.Count == 1)
			{
				arrowButtons[0].SetActive(false);
				arrowButtons[1].SetActive(false);
			}
			else
			{
				arrowButtons[0].SetActive(true);
				arrowButtons[1].SetActive(true);
			}

			horses = new List<HorseData> ();
			for (int i = 0; i < horseData.Count; i++)
			{
				horses.Add (GetHorseByName (horseData[i]["name"]));
				
				// Matched by name; if no name matches, the index keeps its earlier value and only
				// the clamp below limits it.
				if(SelectedHorse.data.name == horses [i].name)
				{
					currentHorseIndex = i;
				}
			}
		}
		else
		{
			Debug.LogError("You have no horse on your profile. Please breed a new one.");
		}
		// With no horses the upper bound is -1, so an index of 0 becomes -1; the early return in
		// UpdateHorseData keeps it from being used.
		currentHorseIndex = Mathf.Clamp (currentHorseIndex, 0, horses.Count - 1);
	}
	
	HorseData GetHorseByName (string name)
	{
		Dictionary<string, string> rawData = DQData.getHorseDetails(name);
		return new HorseData
		{
			name = name,
			skin = int.Parse (rawData ["skin"]),
			gender = rawData["gender"] == "Male" ? HorseDataGender.Male : HorseDataGender.Female
		};
	}
	
	void SelectPrevHorse ()
	{
		if(currentHorseIndex - 1 < 0)
		{
			//ignore this transaction
			return;
		}
		
		currentHorseIndex =  Mathf.Clamp (currentHorseIndex - 1, 0, horses.Count - 1);
		UpdateHorseData ();
		
		
	}
	
	void SelectNextHorse ()
	{
		if(currentHorseIndex + 1 > horses.Count - 1)
		{
			//ignore this transaction
			return;
		}
		
		currentHorseIndex = Mathf.Clamp (currentHorseIndex + 1, 0, horses.Count - 1);
		UpdateHorseData ();
	}
	
	void UpdateHorseData ()
	{
		// With no horses there is nothing to show.
		if(horses.Count == 0) return;
		// Assigned before RefreshXMLData so that the later mood, health and rest lookups refer to
		// the new horse.
		SelectedHorse.data = horses[currentHorseIndex];
		SelectedHorse.RefreshXMLData ();
		
		horseName.text = SelectedHorse.data.name;
		horseRenderer.material.mainTexture = Resources.Load("horse textures/" + SelectedHorse.data.skin) as Texture;
		
			
		if(SelectedHorse.IsHorseRested ()){
			energy.Go (1f);
			//slider is set to full
			energyBarSprite.color = Color.white;
			}
		else
		{
			// Example: 150 remaining out of a restingTime of 600 fills the bar to 0.75, drawn in
			// translucent red.
			float remainingTime = SelectedHorse.GetRemainingRestTime();
			//update the slider to remaining time
			energy.Go (1f - (remainingTime/SelectedHorse.restingTime));
			//make the slider red
			energyBarSprite.color = new Color (1, 0, 0, .5f);
		}
		happiness.Go (SelectedHorse.GetMood()/100f);
		health.Go (SelectedHorse.GetHealth()/100f);
	}

	public void PrepareTabToOpen(string str){
		// Sets the static tab name that BuyFood also writes before the Shop scene opens.
		BuyFood.activeFeedTab = str;
			}
	void ShowPopupMenu ()
	{
	}
	
}
