/*
 * Results panel singleton. It deactivates itself a second after Start. Show reactivates it with a
 * fade and allows a tap two seconds later. AddData fills the row for a 1-based place with the
 * name, readable time and prize. Clicking shows an ad and loads the Horses scene.
 */
using UnityEngine;

public class ResultsController : MonoBehaviour
{
	public ResultsRow[] rows;
	public UITweener panelFadeTween;
	public GameObject tapLabel;

	public static ResultsController instance;

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		Invoke ("DisableTemporary", 1f);
	}

	void DisableTemporary ()
	{
		gameObject.SetActive (false);
	}

	void OnClick ()
	{	
		//ads
		PluginsController.ShowAds (PluginsController.ON_RACE_END);

		SceneLoader.LoadLevel ("Horses");
	}

	public void AddData (string name, int place, float time)
	{
		// Place is 1-based, so place 1 fills rows[0], and a place beyond the array throws.
		rows[place-1].horseName.text = name;
		rows[place-1].time.text = RaceTimerController.ConvertToReadableStr(time);

		if (SelectedHorse.data != null) 
		{
			rows [place - 1].reward.text = RacePrize.GetPrize (SelectedHorse.GetStrData ("horseClass"), Application.loadedLevelName, place).ToString ();
		}
	}

	public void AddData (string name, int place, float time, bool isMultiplayer)
	{
		rows[place-1].horseName.text = name;
		rows[place-1].time.text = RaceTimerController.ConvertToReadableStr(time);

		if (SelectedHorse.data != null) 
		{
			// This overload prices every place with the fixed class "Derby" rather than the
			// selected horse's class.
			rows [place - 1].reward.text = RacePrize.GetPrize ("Derby", Application.loadedLevelName, place).ToString ();
		}
	}

	public void Show ()
	{
		gameObject.SetActive (true);

		panelFadeTween.Play (true);
		Invoke ("TapAnywhereToContinue", 2f);
		Sounds.BGMVolumeTo (1f);
	}

	void TapAnywhereToContinue ()
	{
		tapLabel.SetActive (true);
		// The collider is turned on here, so clicks register only after the two-second delay.
		GetComponent<Collider>().enabled = true;
	}
}

[System.Serializable]
public class ResultsRow
{
	public UILabel horseName;
	public UILabel time;
	public UILabel reward;
}
