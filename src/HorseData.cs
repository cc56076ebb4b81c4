/*
 * Holds one horse's name, skin number, gender and stats. Skin defaults to 1.
 */
using UnityEngine;

public class HorseData {
	public int skin = 1;
	public HorseDataGender gender;
	public string name = string.Empty;
	public HorseStats stats;
}
