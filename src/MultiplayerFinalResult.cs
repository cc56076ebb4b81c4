/*
 * Collects finish times and turns them into a ranked result for every peer. Each finish passes
 * through the static RacerFinished, and once the finished count covers all racers, SendToAll runs
 * a second later. SendToAll ranks racers by time, applies the local horse's result and sends
 * names, places and times as RFC 1. Receiving RFC 1 marks the game over, which the network and
 * broadcast scripts check. The host shows results at once, clients poll every 0.5 s before showing
 * them, and both load the Horses scene 30 s later.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiplayerFinalResult : MonoBehaviour {
	static TNet.TNObject tno;
	
	public static int clientFinishCount = 0;
	
	string[] racerNames;
	int[] racerPlaces;
	float[] racerTimes;
	
	bool isGameOver;
	public static MultiplayerFinalResult instance;
	void Awake(){			
		instance = this;
	}
	
	void Start(){
		clientFinishCount = 0;
		tno = GetComponent<TNet.TNObject>();
	}
	
	void OnDisable(){
		instance = null;
	}
	
	void Update(){
				
	}
	
	public static void RacerFinished(RacerController racer){	
		int racerSize = RaceData.racers.Count;
		for(int i = 0; i < racerSize; i++){
			if(racer == RaceData.racers[i].racerController){				
				
				RaceData.racers[i].raceTime = RaceTimerController.raceTime;				
				RaceData.finishedRacers++;
				break;
			}			
		}
		
		// The test uses the counter, so a racer not found in the list adds nothing and cannot
		// complete the set.
		if(RaceData.finishedRacers >= racerSize){
			instance.Invoke("SendToAll", 1.0f);
		}
	}
	
	void SendToAll(){		
		
		int racerSize = RaceData.racers.Count;
		
		if(RaceData.finishedRacers >= racerSize){
			
			// sortedRacers refers to the same list, so the sort reorders RaceData.racers itself
			// and each place equals i+1. For example, a racer at 30.5 is moved ahead of one at
			// 31.2 and gets place 1.
			List<Racer> sortedRacers = RaceData.racers;			
			sortedRacers.Sort((Racer t1, Racer t2)=>{
				return t1.raceTime.CompareTo(t2.raceTime);
			});
			string[] names = new string[racerSize];
			int[] places = new int[racerSize];
			float[] times = new float[racerSize];			
			for(int i =0; i < racerSize; i++){
				int place = sortedRacers.IndexOf(RaceData.racers[i]) + 1;
				string horseName = RaceData.racers[i].horseName;
				float raceTime = RaceData.racers[i].raceTime;				
				ResultsController.instance.AddData(horseName, place , raceTime, true);
				places[i] = place;
				names[i] = horseName;
				times[i] = raceTime;
				
				if(RaceData.racers[i].racerController is MultiplayerController){
					SelectedHorse.AfterRace(place, raceTime, true);
				}
								
			}			
			
			tno.Send(1, TNet.Target.All, names, places, times);			
		}
	}
	
	[TNet.RFC(1)]
	void RacerFinished(string[] _name, int[] _place, float[] _time){			
		
		// Set first so that connection checks and the broadcaster stop treating the race as live.
		isGameOver = true;
		if(TNet.TNManager.isHosting){
			BroadcastController.instance.StopBroadcast();			
			// The host's own prize was written in SendToAll.
			for(int i = 0; i < _name.Length; i++){				
				ResultsController.instance.AddData(_name[i], _place[i] , _time[i], true);
			}
			
			AdMediator.showInterstitial();			
			ResultsController.instance.Show();
			Invoke("ReturnToStable", 30);
			
		}else{
			racerNames = _name;
			racerPlaces = _place;
			racerTimes = _time;		
			AdMediator.showInterstitial();
			Invoke("RacerFinished", 0.5f);
		}
		
	}
	
	void ReturnToStable(){
		Application.LoadLevel("Horses");
	}
	
	void RacerFinished(){
		
		// Retries every 0.5 s until clientFinishCount reaches the number of racers.
		if(clientFinishCount >= RaceData.racers.Count){		
			for(int i = 0; i < racerNames.Length; i++){				
				ResultsController.instance.AddData(racerNames[i], racerPlaces[i] , racerTimes[i], true);	
				// The host sends its own order, so the local horse is found by its name.
				if(racerNames[i] == SelectedHorse.data.name){
					SelectedHorse.AfterRace(racerPlaces[i], racerTimes[i], true);
				}
			}
			ResultsController.instance.Show();
			Invoke("ReturnToStable", 30);
		}else{
			Invoke("RacerFinished", 0.5f);
		}
	}
	
	public bool IsGameOver(){
		return isGameOver;
	}
	
}
