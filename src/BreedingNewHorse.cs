/*
 * Flattens a bred horse's stats and details into a string dictionary under the keys the save call
 * reads. It passes that dictionary to DQData.SaveBreedHorseToXML, logs the returned status string
 * and hands the same status back to the caller.
 */
using UnityEngine;
using System.Collections.Generic;

public class BreedingNewHorse : MonoBehaviour {
	
	public BreedingNewHorse ()
	{
	}
	
	public string SaveNewBredHorse(string name, HorseStats stats, string skin, string bornDate, string gender){
		
		Dictionary<string, string> details = new Dictionary<string, string>();
		
		// Runs before the starterStr-style fields are read, because those string fields are what
		// get stored.
		stats.ParseToStringProperties();
		details.Add("childStarter", stats.starterStr);
		details.Add("childEndurance", stats.enduranceStr);
		details.Add("childBurst", stats.burstStr);
		details.Add("childLeader", stats.leaderStr);
		details.Add("childCloser", stats.closerStr);
		details.Add("childCompetitor", stats.competitorStr);
		details.Add("horseName", name);
		details.Add("horseSkin", skin);
		details.Add("horseBirthday", bornDate);
		details.Add("Hgender", gender);
		
		string status = DQData.SaveBreedHorseToXML(details);
		print (status);
		return status;
	}
}
