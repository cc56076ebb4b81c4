/*
 * Horse overview screen. Start loads all horses, shows the current one and refreshes it every 2 s.
 * The static currentHorseIndex survives scene loads, so the same horse stays selected.
 * UpdateHorseData hands the current horse to SelectedHorse, which the rest, mood, health and class
 * queries then use. Selling chains three dialogs: SellHorseConfirm, then SellHorse, then
 * UpdateSoldHorse. Each step is named as a string and reached by SendMessage on this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class HorsesController : MonoBehaviour 
{
	public UILabel horseName;
	public UISprite horseGenderSprite;
	public Renderer horseRenderer;
	public Animation horseAnim;
	public UISliderTween energy, happiness, health;
	public UISprite energyBarSprite;
	public StatsValuesController statsController;
	
	private List<HorseData> horses = new List<HorseData>();
	public GameObject[] arrowButtons;
	
	/// <summary>
	/// Static so a reload of the Horses scene keeps the selection.
	/// </summary>
	public static int currentHorseIndex = 0;
	
	void Start()
	{
		GetAllHorses();
		UpdateHorseData();
		
		//This code block is responsible for auto updating energy meter
		InvokeRepeating("UpdateHorseData", 2f, 2f);
	}
	
	void GetAllHorses()
	{
		List<Dictionary<string,string>> horselist = DQData.getHorseList();
		if(horselist.Count > 0)
		{
			// With a single horse, both browse arrows are hidden.
			if(horselist.Count==1)
			{
				arrowButtons[0].SetActive(false);
				arrowButtons[1].SetActive(false);
			}
			else
			{
				arrowButtons[0].SetActive(true);
				arrowButtons[1].SetActive(true);
			}
			
			horses = new List<HorseData>();
			for(int i = 0; i < horselist.Count; i++)
				horses.Add(GetHorseByName(horselist[i]["name"]));
		}
		else
		{
			Debug.LogError("You have no horse on your profile. Please breed a new one.");
		}
		// Keeps a stale index within range. For example, index 4 with 3 horses becomes 2. With no
		// horses, Mathf.Clamp(0, 0, -1) gives -1, but UpdateHorseData returns early in that case.
		currentHorseIndex = Mathf.Clamp(currentHorseIndex, 0, horses.Count - 1);
	}
	
	/// <summary>
	/// Every listed key must exist in the details, or the dictionary lookup throws. The stat
	/// strings are parsed into numbers by ParseFromStringProperties.
	/// </summary>
	private HorseData GetHorseByName(string name)
	{
		Dictionary<string,string> horseData = DQData.getHorseDetails(name);
		HorseData data = new HorseData();
		data.name = name; 
		data.skin = int.Parse(horseData["skin"]);
		data.gender = horseData["gender"] == "Male" ? HorseDataGender.MALE : HorseDataGender.FEMALE;
		
		data.stats = new HorseStats();
		data.stats.starterStr = horseData["stat_starter"]; 
		data.stats.enduranceStr = horseData["stat_endurance"];
		data.stats.leaderStr = horseData["stat_leader"];
		data.stats.burstStr = horseData["stat_burst"];
		data.stats.closerStr = horseData["stat_closer"];
		data.stats.competitorStr = horseData["stat_competitor"];
		data.stats.ParseFromStringProperties();
		
		return data;
	}
	
	void SelectPrevHorse()
	{
		// Browsing stops at the first and last horse and does not wrap around.
		if(currentHorseIndex - 1 < 0) return;
		
		currentHorseIndex = Mathf.Clamp(currentHorseIndex - 1, 0, horses.Count - 1);
		
		UpdateHorseData();
	}
	
	void SelectNextHorse()
	{
		if(currentHorseIndex + 1 > horses.Count - 1) return;
		
		currentHorseIndex = Mathf.Clamp(currentHorseIndex + 1, 0, horses.Count - 1);
		
		UpdateHorseData();
	}
	
	void UpdateHorseData()
	{
		// Reruns every 2 s to refresh the energy bar; it also refreshes SelectedHorse's XML data
		// each time. With no horses there is nothing to show.
		if(horses.Count == 0) return;
		SelectedHorse.data = horses[currentHorseIndex];
		SelectedHorse.RefreshXMLData();
		
		horseName.text = SelectedHorse.data.name;
		// Textures are looked up by skin number. For example, skin 3 loads "horse textures/3".
		horseRenderer.material.mainTexture = Resources.Load("horse textures/" + SelectedHorse.data.skin.ToString())  as Texture;
		horseGenderSprite.spriteName = SelectedHorse.data.gender == HorseDataGender.MALE ? 
			"IconMale" : "femaleIcon";

		statsController.UpdateStats();
		if(SelectedHorse.IsHorseRested())
		{
			energy.Go(1f);
			energyBarSprite.color = Color.white;
		}
		else
		{
			float restTimeRemaining = SelectedHorse.GetRemainingRestTime();
			// Energy is the rested fraction. For example, 15 remaining of a 60 resting time gives
			// 1 − 0.25 = 0.75.
			energy.Go(1f -  (restTimeRemaining/ SelectedHorse.restingTime));
			energyBarSprite.color = new Color(1f, 0, 0, 0.5f);
		}
		// Mood and health are divided by 100, so a value of 80 fills the bar to 0.8.
		happiness.Go(SelectedHorse.GetMood() / 100f);
		health.Go(SelectedHorse.GetHealth() / 100f);
	}
	
	void LoadItemsScene()
	{
		TabActiveController.tabToShow = "horses";
		SceneLoader.LoadLevel("Items");
	}
	
	void LoadPreRaceScene()
	{
		// A tired horse gets an OK dialog whose button sends LoadFeedingEnergyTab.
		if(SelectedHorse.IsHorseRested())
		{
			SceneLoader.LoadLevel("Race_Singleplayer");
		}
		else
		{
			DSGlobals.ShowDialogBox(
				gameObject,
				gameObject,
				"LoadFeedingEnergyTab",
				"OK",
				"Not Enough Energy",
				SelectedHorse.data.name+" is still tired. Please use Energy Shots or wait " + SelectedHorse.GetRemainingRestTime().ToString() +" minutes."
			);
		}
	}
	
	void LoadFeedingEnergyTab()
	{
		// The tab to open is set in static state before the scene load so that the Feeding scene
		// can read it.
		UIWindowButtonCustom.tabToOpen = "03_WindowCare";
		SceneLoader.LoadLevel("Feeding");
	}
	
	void SellHorseConfirm()
	{
		int cost = 0;
		string horseName = SelectedHorse.data.name;
		// The price depends on the horse class, from 1500 for class E up to 2000 for Derby. An
		// unknown class gives 0.
		switch(SelectedHorse.GetStrData("horseClass"))
		{    
			case "E":
				cost = 1500;
				break;
			case "D":
				cost = 1600;
				break;
			case "C":
				cost = 1700;
				break;
			case "B":
				cost = 1800;
				break;
			case "A":
				cost = 1900;
				break;
			case "Derby": 
				cost = 2000;
				break;
		}
		
		//Show Dialog OK vs NO
		DSGlobals.ShowDialogBox(
			gameObject,
			gameObject,
			"SellHorse",
			"DoNothing",
			"SELL",
			"Cancel",
			"NOTICE:",
			"DO YOU WANT TO SELL " + horseName + " FOR [00aa00]" + cost + "[000000] COINS?",
			DialogBox.Dialogs.YesNo
		);
	}
	
	/// <summary>
	/// This only shows the success notice. Coins and deletion are applied in UpdateSoldHorse when
	/// OK is tapped.
	/// </summary>
	void SellHorse()
	{
		string horseName = SelectedHorse.data.name;
		DSGlobals.ShowDialogBox(
			gameObject,
			gameObject,
			"UpdateSoldHorse",
			"OK",
			"SELL HORSE",
			"You have successfully sold " + horseName + "!"
		);
	}
	
	void UpdateSoldHorse()
	{
		// This price table must match the one in SellHorseConfirm, so the amount credited is the
		// amount that was shown.
		int cost = 0;
		switch(SelectedHorse.GetStrData("horseClass"))
		{    
			case "E":
				cost = 1500;
				break;
			case "D":
				cost = 1600;
				break;
			case "C":
				cost = 1700;
				break;
			case "B":
				cost = 1800;
				break;
			case "A":
				cost = 1900;
				break;
			case "Derby": 
				cost = 2000;
				break;
		}
		string horseName = SelectedHorse.data.name;
		
		DQData.UpdateUsersData("lifetimeCoins", cost.ToString(), "int");
		DQData.UpdateUsersData("coins", cost.ToString(), "int");
		DQData.deleteHorseData(horseName);
		
		// horses was loaded at Start and still includes the sold horse. More than one means at
		// least one horse remains; otherwise the player goes to ParentSelector.
		if(horses.Count>1)
		{
			SceneLoader.LoadLevel("Horses");
		}
		else
			SceneLoader.LoadLevel("ParentSelector");
	}
	
	/// <summary>
	/// The Cancel target in SellHorseConfirm. The dialog still closes itself after sending it.
	/// </summary>
	void DoNothing(){}
}
