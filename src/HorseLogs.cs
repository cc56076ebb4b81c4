/*
 * One row in the career log grid. CareerController sets the public strings right after
 * instantiating, and Start then copies them into the labels and sprites.
 */
using UnityEngine;

public class HorseLogs : MonoBehaviour {

	public string horseName;
	public string horseGender;
	public string horseTime;
	public string dateRace;
	public string spriteName;
	public UISprite horsePic;
	public UISprite gender;
	public UILabel name;
	public UILabel time;
	public UILabel date;

	// Use this for initialization
	void Start () {
		horsePic.spriteName = spriteName;
		name.text = horseName;
		// Only the exact string "Male" gets the male icon.
		gender.spriteName = (horseGender == "Male" ? "IconMale" : "femaleIcon");
		time.text = horseTime;
		date.text = dateRace;
	}

}
