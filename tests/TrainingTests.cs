/*
 * Exercises the training flow on scenes built by hand: TrainingScreen assembles the training list
 * with four cooldown slots, and RunScene assembles a QWOP or SWIPE mini-game with buttons, track,
 * stars, timer and result panel. The tests drive both with SendMessage and simulated frames. Each
 * test starts from a fresh user file with "Comet" bred and selected. Stages hand results to each
 * other through statics such as QWOPController.gameEnded, TrainingResultController.starPoints and
 * TrainingTimer.timeLeft, and through DQData, which the assertions read back after each run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// Training: the training screen, the tap (QWOP) and swipe (SWIPE) runs and the result panel.
public class TrainingTests : GameTest
{
	/// <summary>
	/// The six names serve twice: as child names under the result panel's statsParent, and,
	/// prefixed with "TrainingStat_", as keys in the horse details read back after a run.
	/// </summary>
	static readonly string[] stats = { "starter", "closer", "leader", "endurance", "competitor", "burst" };

	/// <summary>
	/// Runs before every fact, so no test sees stats, rest time or activity stamps left by another.
	/// </summary>
	public TrainingTests()
	{
		DQData.createUserXML();
		Breed("Comet");
		Select("Comet");
	}

	/// <summary>
	/// Builds the training list with four grid items named "1" to "4", each with a hidden "Locked"
	/// child and an "Unlocked" cooldown controller stored at index i - 1. It ends with one frame
	/// step after activation, and the first test reads the default title right after that step.
	/// Calling it again rebuilds the screen, which is how the cooldown test gets a screen that
	/// reads a newly written activity stamp.
	/// </summary>
	static TrainingManager TrainingScreen()
	{
		Load("Training");
		BootScene.RegisterDialogs();
		GameObject root = Root();
		TrainingManager screen = Make<TrainingManager>("Training", root);
		screen.trainingDataAsset = Resources.Load<TextAsset>("_Data/TrainingData");
		// The array has to exist before the loop fills it, and its four slots match the four grid
		// items.
		screen.trainingCooldownUI = new CooldownController[4];
		Wire(screen);
		Child<UILabel>(screen.trainingDescriptionHolder, "Title");
		Child<UILabel>(screen.trainingDescriptionHolder, "Description");
		for (int i = 1; i <= 4; i++)
		{
			Transform item = Child<TweenScale>(screen.theParentGrid, i.ToString()).transform;
			Child<Transform>(item, "Locked").gameObject.SetActive(false);
			CooldownController cooldown = Wire(Child<CooldownController>(item, "Unlocked"));
			cooldown.cdParent = item;
			screen.trainingCooldownUI[i - 1] = cooldown;
		}
		// Item "1" is the default training, so the first title shown is that training's.
		screen.defaultTraining = screen.theParentGrid.Find("1").gameObject;
		root.SetActive(true);
		Host.Step();
		return screen;
	}

	[Fact]
	public void ATrainingStartsOnlyWhenItIsNotCoolingDownAndTheHorseIsRestedEnough()
	{
		TrainingManager screen = TrainingScreen();
		Assert.Equal("Sprint Drills", screen.trainingDescriptionHolder.Find("Title").GetComponent<UILabel>().text);
		// Selecting item "2" switches the description, and its cooldown slot is index 1, which
		// holds 900 seconds.
		screen.SendMessage("LoadTrainingDetails", screen.theParentGrid.Find("2").gameObject);
		Assert.Equal("Gate Practice", screen.trainingDescriptionHolder.Find("Title").GetComponent<UILabel>().text);
		Assert.Equal(900f, screen.trainingCooldownUI[1].coolDownTime);

		// Adding 4.5 of rest time makes Train refuse. Taking 1.5 away lets it load the SWIPE
		// scene, so the tiredness limit lies between 3 and 4.5 above the starting rest time.
		SelectedHorse.AddRemainingRestTime(4.5f);
		screen.SendMessage("Train");
		Assert.Equal("Your horse is still tired. Please try again later.", Object.FindObjectOfType<DialogBox>().message);
		Answer("TapYes");
		SelectedHorse.DeductRemainingRestTime(1.5f);
		screen.SendMessage("Train");
		Host.Step();
		Assert.Equal("SWIPE", Application.loadedLevelName);

		// Stamping activity "1" with the current time puts that training on cooldown. The screen
		// is rebuilt to read the stamp, and 1.2 seconds pass before the progress indicator is
		// checked.
		DQData.UpdateTrainingActivities("1", DateTime.Now.ToString());
		screen = TrainingScreen();
		Host.Run(1.2f);
		Assert.True(screen.trainingCooldownUI[0].trainingProgress.gameObject.activeSelf);
		screen.SendMessage("Train");
		Assert.Equal("The training is currently cooling down. Please try again later.", Object.FindObjectOfType<DialogBox>().message);

		// Once its time has passed the cooldown clears.
		DQData.UpdateTrainingActivities("1", DateTime.Now.AddSeconds(-601).ToString());
		// On rebuild, a stamp 601 seconds old counts as expired, and "0" is written back as the
		// activity value.
		screen = TrainingScreen();
		Host.Run(1.2f);
		Assert.Equal("0", DQData.GetTrainingActivities("1"));
		Assert.False(screen.trainingCooldownUI[0].trainingProgress.gameObject.activeSelf);
	}

	/// The mini-game scene: the controller, its buttons, the horse on its path, the stars, the
	/// timer and the result panel.
	static T RunScene<T>(string scene, int buttons) where T : MonoBehaviour
	{
		// Sets the current training to id "1"; the saved activity checked after a run is for this
		// id.
		TrainingManager.trainingData = new Dictionary<string, string> { { "id", "1" } };
		Load(scene);
		BootScene.RegisterDialogs();
		GameObject root = Root();
		T controller = Make<T>("Controller", root);
		RaceHorseSoundsController sounds = Make<RaceHorseSoundsController>("Sounds", root);
		sounds.gallopSource = Make<AudioSource>("Gallop", root);
		sounds.gallopSource.clip = new AudioClip { length = 1f };
		sounds.whipSource = Make<AudioSource>("Whip", root);
		// T is only known as a MonoBehaviour, so the controller's fields are set and read by name
		// through reflection. Renaming raceHorseSoundsController, horsePlayer, followPoint,
		// trainingUIPanel, the camera fields, theButtons or resultController breaks this helper
		// only at run time.
		controller.GetType().GetField("raceHorseSoundsController").SetValue(controller, sounds);
		Wire(controller);
		TrainingStarController stars = controller.gameObject.AddComponent<TrainingStarController>();

		MegaShape track = Make<MegaShape>("Track", root);
		// A straight 40-unit spline along z is the path, and the horse's follow component is
		// pointed at it.
		track.splines.Add(new MegaSpline(Vector3.zero, new Vector3(0f, 0f, 40f)));
		Transform horse = (Transform)controller.GetType().GetField("horsePlayer").GetValue(controller);
		stars.horseFollow = horse.gameObject.AddComponent<MegaShapeFollow>();
		stars.horseFollow.Targets[0].shape = track;
		((Transform)controller.GetType().GetField("followPoint").GetValue(controller)).gameObject.AddComponent<MegaShapeFollow>();
		foreach (string part in new[] { "Child/horse/Horse_001", "Child/jockey/jockey" })
			Child<MeshRenderer>(horse, part);
		Child<Transform>(horse, "Child/jockey/Cylinder");
		((GameObject)controller.GetType().GetField("trainingUIPanel").GetValue(controller)).AddComponent<TweenAlpha>();
		Component camera = (Component)controller.GetType().GetField(scene == "QWOP" ? "qwopCamera" : "swipeCamera").GetValue(controller);
		camera.gameObject.AddComponent<LookAtTarget>();
		// Five stars match the five star points that a complete tap run collects.
		stars.trainingStars = new TrainingStar[5];
		for (int i = 0; i < 5; i++)
			stars.trainingStars[i] = Wire(Make<TrainingStar>("Star" + i, root));

		Transform theButtons = (Transform)controller.GetType().GetField("theButtons").GetValue(controller);
		// QWOP gets four buttons and SWIPE two. Each has an Active child (hidden at first), an
		// Inactive child and a Hit child whose control component points back at the controller.
		for (int i = 1; i <= buttons; i++)
		{
			Child<Transform>(theButtons, i + "/Active").gameObject.SetActive(false);
			Child<Transform>(theButtons, i + "/Inactive");
			Component hit = Child<Transform>(theButtons, i + "/Hit").gameObject.AddComponent(scene == "QWOP" ? typeof(QWOPControl) : typeof(SWIPEControl));
			hit.GetType().GetField(scene == "QWOP" ? "qwopController" : "swipeController").SetValue(hit, controller);
		}

		TrainingResultController result = (TrainingResultController)controller.GetType().GetField("resultController").GetValue(controller);
		result.panelFadeTween = Child<TweenAlpha>(result, "Panel");
		result.gameObject.AddComponent<BoxCollider>().enabled = false;
		result.trainingStar.AddComponent<TweenPosition>();
		Child<TweenColor>(result.trainingStar.transform, "Star");
		Child<UILabel>(result.transform, "sticky/Label");
		Child<UIAnchor>(result.transform, "finger");
		Child<TweenPosition>(result.transform, "finger");
		// Every stat icon gets a collider, because Tap only sends AddStat to icons whose collider
		// is enabled.
		foreach (string stat in stats)
		{
			Child<UIAnchor>(result.statsParent, stat);
			Child<BoxCollider>(result.statsParent, stat);
		}
		TrainingTimer timer = Wire(Make<TrainingTimer>("Timer", root));
		// Sixty seconds: the swipe run must use all of it, while the tap run must finish with
		// between 1 and 45 seconds left.
		timer.raceTime = 60f;
		root.SetActive(true);
		Host.Step();
		return controller;
	}

	/// Taps whichever button is lit, a tap a frame, until the run ends.
	static void TapTheLitButton(Transform theButtons, Func<bool> ended)
	{
		// The 2400-frame cap turns a run that never ends into a failed assertion instead of a
		// hang. The break allows only one tap per frame.
		for (int frame = 0; frame < 2400 && !ended(); frame++)
		{
			foreach (Transform button in theButtons)
				if (button.Find("Active").gameObject.activeSelf)
				{
					button.Find("Hit").SendMessage("OnClick");
					break;
				}
			Host.Step();
		}
	}

	[Fact]
	public void TheTapRunCollectsStarsAndTheResultSavesTheSpentPoints()
	{
		QWOPController run = RunScene<QWOPController>("QWOP", 4);
		Answer("TapNo");
		// Button 4 is lit before the game starts, so the first tap has a target.
		Assert.True(run.theButtons.Find("4/Active").gameObject.activeSelf);
		run.SendMessage("StartGame");
		TapTheLitButton(run.theButtons, () => QWOPController.gameEnded);

		Assert.True(QWOPController.gameEnded);
		// A finished tap run has collected all five stars before the timer ran out.
		Assert.Equal(5, TrainingResultController.starPoints);
		Assert.InRange(TrainingTimer.timeLeft, 1f, 45f);
		Assert.Equal("Comet", run.resultController.horseName.text);
		// The last star fills the last stat that is not full; the result is still saved once.
		SelectedHorse.UpdateTrainingStats(new HorseStats(18, 17, 20, 20, 20, 20));

		// Five seconds let the result panel enable the stat icons. The six taps spend five points
		// on starter and burst, and once starter reaches 20 its collider turns off, so later taps
		// on it are not delivered.
		Host.Run(5f);
		Transform starter = run.resultController.statsParent.Find("starter");
		Assert.True(starter.GetComponent<Collider>().enabled);
		foreach (string stat in new[] { "starter", "starter", "starter", "burst", "burst", "burst" })
			Tap(run.resultController, stat);
		Assert.False(starter.GetComponent<Collider>().enabled);
		// The extra time lets the result save the stats, the activity stamp and the added rest
		// time checked below.
		Host.Run(3.5f);

		Dictionary<string, string> horse = DQData.getHorseDetails("Comet");
		Assert.Equal("20", horse["TrainingStat_starter"]);
		Assert.Equal("20", horse["TrainingStat_burst"]);
		Assert.NotEqual("0", DQData.GetTrainingActivities("1"));
		Assert.InRange(SelectedHorse.GetRemainingRestTime(), 1f, 1.3f);
		Assert.True(run.resultController.tapLabel.activeSelf);
		// Once the tap label shows, a click on the result panel returns to the Training scene.
		run.resultController.SendMessage("OnClick");
		Host.Step();
		Assert.Equal("Training", Application.loadedLevelName);
	}

	[Fact]
	public void TheSwipeRunEndsWithTheTimeAndTrainingStopsAtTwentyAStat()
	{
		// The final sum treats this as 19 in each of the six stats.
		SelectedHorse.UpdateTrainingStats(new HorseStats(19));
		SWIPEController run = RunScene<SWIPEController>("SWIPE", 2);
		run.SendMessage("StartGame");
		// Tapping only now and then, the horse does not reach the finish before the time is up.
		for (int frame = 0; frame < 1900 && !SWIPEController.gameEnded; frame++)
		{
			// One tap every 30 frames is too slow to reach the end of the track, so the run ends
			// only when the 60-second timer does.
			if (frame % 30 == 0)
				foreach (Transform button in run.theButtons)
					if (button.Find("Active").gameObject.activeSelf) { button.Find("Hit").SendMessage("OnClick"); break; }
			Host.Step();
		}
		Assert.True(SWIPEController.gameEnded);
		Assert.Equal(0f, TrainingTimer.timeLeft);
		Assert.InRange(TrainingResultController.starPoints, 1, 4);

		Host.Run(6f);
		int earned = TrainingResultController.starPoints;
		// The first tap takes starter from 19 to 20. The second is not delivered because the icon
		// is full, so the label reads 20 / 20.
		Tap(run.resultController, "starter");
		Tap(run.resultController, "starter");
		Assert.Contains("20[-] / 20", run.resultController.transform.Find("sticky/Label").GetComponent<UILabel>().text);
		// One tap on each stat spends the remaining points, and full stats are skipped. Every
		// point adds exactly one, so with 3 earned the total is 6 * 19 + 3 = 117.
		foreach (string stat in stats)
			Tap(run.resultController, stat);
		Host.Run(3.5f);
		Dictionary<string, string> horse = DQData.getHorseDetails("Comet");
		Assert.Equal("20", horse["TrainingStat_starter"]);
		int total = 0;
		foreach (string stat in stats)
			total += int.Parse(horse["TrainingStat_" + stat]);
		Assert.Equal(6 * 19 + earned, total);
	}

	/// A tap on a stat icon, which NGUI delivers only while its collider is on.
	static void Tap(TrainingResultController result, string stat)
	{
		GameObject icon = result.statsParent.Find(stat).gameObject;
		if (icon.GetComponent<Collider>().enabled)
			result.SendMessage("AddStat", icon);
	}
}
