/*
 * Plain record pairing one candidate parent horse's stable, player, name, texture index and stats,
 * filled once by the constructor.
 */
using UnityEngine;

public class BreedingData  {
	public string stablename;
	public string playerName;
	public string horseName;
	public int horseTexIndex;
	public HorseStats stats;
	
	public BreedingData(string stable, string player, string horse, int horseTex, HorseStats _stats){
		stablename = stable;
		playerName = player;
		horseName = horse;
		horseTexIndex = horseTex;
		stats = _stats;
	}
}
