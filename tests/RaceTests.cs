/*
 * Tests for the campaign screen, the single-player race and the career screen, each built from
 * components wired as their scenes hold them. Campaign() loads the race-select scene and fills
 * RaceInitializer's field. RaceScene() builds the race around a Track, and Step() advances the
 * race through that Track so that trigger entries happen without a physics engine. RacerPrefab,
 * CamerasAndIntro, BackViewWhileTheSequenceGoesOn and ResultsPanel are internal and static, so
 * other race tests can reuse them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// The campaign screen, the single-player race and the career screen. The race's track, racer
/// prefabs and cameras are built as its scene holds them; the physics engine's part, telling
/// a racer it passed a named trigger, is done by Triggers below.
public class RaceTests : GameTest
{
	/// <summary>
	/// Set by RaceScene and used by Step, so Step is only valid after RaceScene has run.
	/// </summary>
	Track track;

	/// <summary>
	/// Every race test starts with the male horse Comet bred and selected.
	/// </summary>
	public RaceTests()
	{
		DQData.createUserXML();
		DQCareer.createUserCareerXML();
		Breed("Comet", "Male", 100);
		Select("Comet");
	}

	/// <summary>
	/// The root stays inactive while the sprites are attached and is activated only afterwards.
	/// This way the campaign's start-up logic sees all image slots filled.
	/// </summary>
	static CampaignController Campaign()
	{
		Load("Race_Singleplayer");
		GameObject root = Root();
		CampaignController campaign = Wire(Make<CampaignController>("Campaign", root));
		// Six derby slots and five qualifier slots. Each sprite starts as
		// "<index>_<kind>_inactive", so a switch to "_active" shows which slot the campaign
		// marked.
		campaign.derby_images = new UISprite[6];
		campaign.qualifier_images = new UISprite[5];
		for (int i = 0; i < 6; i++)
		{
			campaign.derby_images[i] = Make<UISprite>("Derby" + i, root);
			campaign.derby_images[i].spriteName = i + "_derby_inactive";
			if (i < 5) campaign.qualifier_images[i] = Make<UISprite>("Qualifier" + i, root);
			if (i < 5) campaign.qualifier_images[i].spriteName = i + "_qualifier_inactive";
		}
		root.SetActive(true);
		Host.Step();
		return campaign;
	}

	[Fact]
	public void TheCampaignPicksTheNextRaceAndBuildsTheField()
	{
		SelectedHorse.UpdateHorseData("horseClass", "C");
		CampaignController campaign = Campaign();
		// Class C marks qualifier slot 2, whose sprite becomes "2_qualifier_active".
		Assert.Equal("Class C Qualifier", campaign.nextRace.text);
		Assert.Equal("2_qualifier_active", campaign.qualifier_images[2].spriteName);
		Assert.Equal(8, RaceInitializer.preRaceData.Count);
		// playerRacersIndex counts from 1, so one is subtracted to index the list.
		Racer player = RaceInitializer.preRaceData[RaceInitializer.playerRacersIndex - 1];
		Assert.Equal("Comet", player.horseName);
		Assert.Equal(SelectedHorse.GetCombinedStats().starter, player.stats.starter);
		// Eight distinct names confirm the AI racers never reuse the player's or each other's
		// name.
		Assert.Equal(8, RaceInitializer.preRaceData.Select(r => r.horseName).Distinct().Count());
		campaign.SendMessage("LoadRace");
		Host.Step();
		Assert.Equal("betty-lamar", Application.loadedLevelName);

		// A derby-class horse goes on with the first derby race it has not completed.
		SelectedHorse.UpdateHorseData("horseClass", "Derby");
		SelectedHorse.UpdateHorseData("lastRaceClass", "C");
		// Campaign() reloads the scene, so the next race is picked again from the updated horse
		// data.
		campaign = Campaign();
		Assert.Equal("Royal Baron Derby", campaign.nextRace.text);
		SelectedHorse.UpdateHorseData("derbyCupQualified", "true");
		campaign = Campaign();
		Assert.Equal("Derby Quest Cup", campaign.nextRace.text);
	}

	/// A racer prefab: the controller on its root, the lane mover "horse-holder" with the
	/// trigger detector, and the models under it.
	internal static Transform RacerPrefab(string path, System.Type controller, bool multiplayer = false)
	{
		// The MegaShapeFollow comes with the prefab from Host. The lateral mover goes on the
		// "horse-holder" child, whose type is chosen by the multiplayer flag.
		GameObject prefab = Host.Prefab(path);
		RacerController racer = (RacerController)prefab.AddComponent(controller);
		racer.pathFollower = prefab.GetComponent<MegaShapeFollow>();
		racer.lateralMover = Child<Transform>(prefab.transform, "horse-holder").gameObject
			.AddComponent(multiplayer ? typeof(MultiplayerHorseLateralMover) : typeof(HorseLateralMover)) as HorseLateralMover;
		foreach (string model in new[] { "horse", "jockey", "smoke particle" })
			Child<Transform>(racer.lateralMover.transform, model);
		RaceHorseSoundsController sounds = prefab.AddComponent<RaceHorseSoundsController>();
		sounds.racer = racer;
		// Gives the gallop source a clip one second long, which the sound controller can play and
		// loop.
		Wire(sounds).gallopSource.clip = new AudioClip { length = 1f };
		racer.soundController = sounds;
		racer.animController = prefab.AddComponent<RaceAnimationController>();
		racer.animController.racerController = racer;
		Wire(racer.animController);
		Wire(prefab.AddComponent<RacerTexturer>());
		Wire(racer);
		// These transform references are assigned after Wire(racer) and point at the holder, which
		// the Track sends trigger messages to.
		racer.lateralMover.thisTransform = racer.lateralMover.transform;
		racer.horseHolder = racer.lateralMover.transform;
		// The detector type must match the mover type; the multiplayer detector takes the mover
		// cast to its own type.
		if (multiplayer)
		{
			MultiplayerRaceTriggerAndCollisionDetectors detector = racer.lateralMover.gameObject.AddComponent<MultiplayerRaceTriggerAndCollisionDetectors>();
			detector.racer = racer;
			detector.lateralMover = (MultiplayerHorseLateralMover)racer.lateralMover;
		}
		else
		{
			RaceTriggerAndCollisionDetectors detector = racer.lateralMover.gameObject.AddComponent<RaceTriggerAndCollisionDetectors>();
			detector.racer = racer;
			detector.lateralMover = racer.lateralMover;
		}
		return prefab.transform;
	}

	/// The race scene: track, starting field, cameras, intro, sequence, timer and the race UI.
	GameObject RaceScene()
	{
		BootScene.RegisterDialogs();
		MakeCounters();
		Transform player = RacerPrefab("Racers/Player", typeof(PlayerController));
		Transform ai = RacerPrefab("Racers/AI", typeof(AIController));
		GameObject root = Root();
		// A 40-unit straight track. "Pre-Finish Line" and "Finish Line" appear twice, once just
		// past the start and once near the end. Because Track keeps one collider per name, a racer
		// enters each of them twice: for example, the first step from distance 0 past 0.02 fires
		// both early entries.
		track = new Track(root, 40f, ("Pre-Finish Line", 0.01f), ("Finish Line", 0.02f), ("Converge Start", 2f), ("Proceed Next Camera", 4f),
			("Stats Start (Leader)", 8f), ("Stats Start (Competitor)", 16f), ("Stats Start (Closer)", 24f), ("Pre-Finish Line", 30f), ("Finish Line", 36f));
		RaceInitializer field = Make<RaceInitializer>("Field", root);
		field.playerPrefab = player;
		field.aiPrefab = ai;
		field.trackPath = track.path;

		// The cameras and intro are made before the sequence, which Wire links to them.
		CamerasAndIntro<RaceCameraController, RaceIntroController>(root);
		RaceSequenceController sequence = Wire(Make<RaceSequenceController>("Sequence", root));
		sequence.raceUITween = Child<TweenAlpha>(sequence, "RaceUI");
		sequence.finishLineFlash = Child<TweenAlpha>(sequence, "Flash");
		// Turned off here; the assertion on the timer label later in the race test is read from
		// the sequence's own timer controller.
		sequence.timerController.enabled = false;
		Make<TimeScaleController>("TimeScale", root);
		ResultsPanel(root);
		Wire(Make<RacePlaceController>("Place", root));
		Wire(Make<PlayerRaceProgress>("Progress", root)).trackPath = track.path;
		WhipButtonController whip = Wire(Make<WhipButtonController>("Whip", root));
		whip.zeroWhipTween = Child<TweenScale>(whip, "ZeroWhip");
		Make<SlowDownButton>("SlowDown", root);
		Wire(Make<RacePauseController>("Pause", root));
		Make<SkipIntro>("SkipIntro", root);
		Make<LateralJoystick>("Joystick", root);
		// Activating the root last lets every component start with its references already set.
		root.SetActive(true);
		Host.Step();
		return root;
	}

	/// <summary>
	/// Advances the race by 0.1 s through the track, which also delivers trigger entries.
	/// </summary>
	void Step() { track.Step(); }

	/// The race cameras with their shots and the intro with its tweens, which the single-player
	/// and networked race scenes both hold, under their own script types.
	internal static void CamerasAndIntro<TCameras, TIntro>(GameObject root) where TCameras : Component where TIntro : Component
	{
		// The camera and intro types differ between the single-player and networked scenes, so
		// fields are set by name through Set rather than through typed members.
		TCameras cameras = Make<TCameras>("RaceCamera", root);
		Set(cameras, "backCameraPlacement", Wire(Make<RaceCameraPlaceholder>("BackShot", root)));
		Set(cameras, "finishCameraPlacement", Wire(Make<RaceCameraPlaceholder>("FinishShot", root)));
		Wire(cameras);
		RaceCameraPlaceholder[] shots = new RaceCameraPlaceholder[4];
		for (int i = 0; i < 4; i++)
			shots[i] = Wire(Make<RaceCameraPlaceholder>("Shot" + i, root));
		Set(cameras, "cameraPlacements", shots);
		TIntro intro = Wire(Make<TIntro>("Intro", root));
		// One angle per racer in an eight-horse field.
		Set(intro, "horseAngles", new float[8]);
		Set(intro, "raceIntroTween", Child<TweenAlpha>(intro, "IntroTween"));
		Set(intro, "namesSlideIn", Child<TweenPosition>(intro, "NamesSlideIn"));
		Set(intro, "namesFadeOut", Child<TweenAlpha>(intro, "NamesFadeOut"));
		Set(intro, "namesBGFadeOut", Child<TweenAlpha>(intro, "NamesBGFadeOut"));
	}

	/// The joystick holds the back view, which eases in and then runs its script, while the
	/// sequence goes on to shots without one and past its last; letting go returns to the sequence.
	internal static void BackViewWhileTheSequenceGoesOn(Component cameras)
	{
		// The same fields are read back by reflection, so the method works for either camera
		// script.
		RaceCameraPlaceholder[] shots = (RaceCameraPlaceholder[])cameras.GetType().GetField("cameraPlacements").GetValue(cameras);
		RaceCameraPlaceholder back = (RaceCameraPlaceholder)cameras.GetType().GetField("backCameraPlacement").GetValue(cameras);
		// Disabling the back view's script and clearing the shot scripts leaves the back view's
		// script as the only one whose state the assertions can see.
		back.scriptToExecute.enabled = false;
		foreach (RaceCameraPlaceholder shot in shots)
			shot.scriptToExecute = null;
		GameObject joystick = GameObject.Find("Joystick");
		joystick.SendMessage("OnPress", true);
		// One second covers the ease-in, after which the back view's script has been enabled.
		Host.Run(1f);
		Assert.True(back.scriptToExecute.enabled);
		// With four shots this sends five ProceedToNext calls, one more than there are shots. The
		// sequence moves past its last shot while the joystick still holds the back view.
		for (int i = 0; i <= shots.Length; i++)
			cameras.SendMessage("ProceedToNext");
		joystick.SendMessage("OnPress", false);
		// After release, six seconds pass before the back view's script is expected to be off
		// again.
		Host.Run(6f);
		Assert.False(back.scriptToExecute.enabled);
	}

	/// The results panel with its eight rows.
	internal static ResultsController ResultsPanel(GameObject root)
	{
		ResultsController results = Wire(Make<ResultsController>("Results", root));
		// The collider starts disabled and the tap label hidden. The tap label turning visible is
		// what the race test waits for to know the results are ready.
		results.gameObject.AddComponent<BoxCollider>().enabled = false;
		results.tapLabel.SetActive(false);
		results.panelFadeTween = Child<TweenAlpha>(results, "Fade");
		// One row per racer in the eight-horse field.
		results.rows = new ResultsRow[8];
		for (int i = 0; i < 8; i++)
			results.rows[i] = new ResultsRow { horseName = Make<UILabel>("Name" + i, root), time = Make<UILabel>("Time" + i, root), reward = Make<UILabel>("Reward" + i, root) };
		return results;
	}

	[Fact]
	public void TheRaceRunsFromTheIntroToTheResultsAndThePlayersHorseGetsItsPrize()
	{
		Campaign().SendMessage("LoadRace");
		Host.Step();
		// The default class starts at this race, unlike the class C horse in the campaign test.
		Assert.Equal("carlyle-classic", Application.loadedLevelName);
		GameObject scene = RaceScene();
		Assert.Equal(8, RaceData.racers.Count);
		Assert.Equal(7, Object.FindObjectsOfType<AIController>().Length);
		PlayerController player = PlayerController.instance;
		Assert.Equal("Comet", RaceData.racers.Single(r => r.racerController == player).horseName);

		// The intro shows each racer in turn; skipping it starts the gates' countdown.
		Host.Run(3.1f);
		Assert.Contains(RaceData.racers[1].horseName, RaceIntroController.instance.playerandHorseName.text);
		GameObject.Find("SkipIntro").SendMessage("OnClick");
		Host.Run(7f);
		Assert.Equal(0f, player.pathFollower.distance);
		// One second past the seven-second countdown, the race has started and the player is up to
		// speed.
		Host.Run(1f);
		Assert.True(RaceSequenceController.raceStarter);
		Assert.True(player.speed > 0.6f);

		// Steering, once the field has converged: the joystick pushed right moves the horse out.
		for (int i = 0; i < 40; i++) Step();
		float lane = player.lateralMover.transform.localPosition.x;
		// Sets the UI camera and hit point, so the joystick can turn the touch position, 300
		// pixels right of the screen centre, into a drag.
		UICamera.currentCamera = Make<Camera>("UICamera");
		UICamera.currentCamera.transform.position = new Vector3(0f, 0f, -10f);
		UICamera.lastHit = new RaycastHit { point = Vector3.zero };
		GameObject joystick = GameObject.Find("Joystick");
		joystick.SendMessage("OnPress", true);
		UICamera.currentTouch.pos = new Vector2(Screen.width / 2f + 300f, Screen.height / 2f);
		joystick.SendMessage("OnDrag", Vector2.one);
		for (int i = 0; i < 5; i++) Step();
		// The drag moves the horse holder towards smaller local x within five steps.
		Assert.True(player.lateralMover.transform.localPosition.x < lane);
		joystick.SendMessage("OnPress", false);

		// The whip gives a burst and uses a whip; slowing down takes speed off.
		float cruising = player.speed;
		int whips = player.whipCount;
		GameObject.Find("Whip").SendMessage("OnClick");
		// 1.2 s for the whip burst to show, and the whip label counts down by one.
		for (int i = 0; i < 12; i++) Step();
		Assert.True(player.speed > cruising);
		Assert.Equal((whips - 1).ToString(), GameObject.Find("Whip").GetComponent<WhipButtonController>().whipCountLabel.text);
		for (int i = 0; i < 40; i++) Step();
		float before = player.speed;
		GameObject.Find("SlowDown").SendMessage("OnClick");
		// The slow-down click takes effect at once, with no step in between.
		Assert.True(player.speed < before);

		// Pause and resume.
		GameObject.Find("Pause").SendMessage("OnClick");
		float at = player.pathFollower.distance;
		for (int i = 0; i < 10; i++) Step();
		// While paused, ten steps leave the distance unchanged; after resuming it grows again.
		Assert.Equal(at, player.pathFollower.distance);
		GameObject.Find("Pause").SendMessage("OnClick");
		for (int i = 0; i < 10; i++) Step();
		Assert.True(player.pathFollower.distance > at);
		Assert.Matches("^[1-8](st|nd|rd|th)$", GameObject.Find("Place").GetComponent<RacePlaceController>().label.text);
		Assert.InRange(GameObject.Find("Progress").GetComponent<PlayerRaceProgress>().raceProgress.sliderValue, 0.1f, 0.9f);
		Assert.StartsWith("00:", GameObject.Find("Sequence").GetComponent<RaceSequenceController>().timerController.label.text);

		// Everyone finishes; the results list them by time with the player's prize.
		ResultsController results = ResultsController.instance;
		// Whipping on the way, the strong horse places and is promoted.
		for (int i = 0; i < 6000 && !results.tapLabel.activeSelf; i++)
		{
			if (i % 30 == 0) GameObject.Find("Whip").SendMessage("OnClick");
			Step();
		}
		Assert.True(results.tapLabel.activeSelf);
		Assert.Equal(8, RaceData.finishedRacers);
		float[] times = RaceData.racers.Select(r => r.raceTime).ToArray();
		// The racer list is in finishing order, so its times must already be ascending. This also
		// makes the player's index plus one its place.
		Assert.Equal(times.OrderBy(t => t), times);
		int place = RaceData.racers.FindIndex(r => r.racerController == player) + 1;
		Assert.Equal("Comet", results.rows[place - 1].horseName.text);
		Dictionary<string, string> horse = DQData.getHorseDetails("Comet");
		Assert.Equal("1", horse["raceParticipated"]);
		Assert.InRange(place, 1, 3);
		// A place in the top three promotes the horse from E to D.
		Assert.Equal("D", horse["horseClass"]);
		// Every row is priced by the class the horse raced in, also when it was promoted.
		for (int row = 1; row <= 8; row++)
			Assert.Equal(RacePrize.GetPrize("E", "carlyle-classic", row).ToString(), results.rows[row - 1].reward.text);
		// The trophy name is picked by place, from gold for 1st to the last entry for 8th; exactly
		// one such trophy is recorded.
		Assert.Equal(1, DQCareer.CountAllTrophy(new[] { "goldtrophy", "silvertrophy", "bronzetrophy", "fourtrophy", "fivetrophy", "sixtrophy", "seventrophy", "eigthtrophy" }[place - 1]));
		// The stored coins are the starting 2000 plus the class-E prize for the player's place.
		Assert.Equal((2000 + RacePrize.GetPrize("E", "carlyle-classic", place)).ToString(), DQData.getUdata()["coins"]);

		results.SendMessage("OnClick");
		Host.Step();
		Assert.Equal("Horses", Application.loadedLevelName);
	}

	[Fact]
	public void TheCameraHoldsTheBackViewAndADraftingCapLastsThreeSecondsFromTheLatest()
	{
		Campaign().SendMessage("LoadRace");
		Host.Step();
		RaceScene();
		// Runs the shared back-view check on the single-player camera controller before the race
		// starts.
		BackViewWhileTheSequenceGoesOn(RaceCameraController.instance);

		// Drafting caps the speed for three seconds from the latest cap; then the horse runs at its own.
		GameObject.Find("SkipIntro").SendMessage("OnClick");
		// Nine seconds past the skip is beyond the countdown, so the race is on and the player's
		// own speed can be read.
		Host.Run(9f);
		PlayerController player = PlayerController.instance;
		AIController[] others = Object.FindObjectsOfType<AIController>();
		float own = player.speed;
		player.CollisionOnFront(others[0]);
		Host.Run(2f);
		// The cap is taken from the second horse's speed before the collision: 90% of it.
		float cap = others[1].speed * 0.9f;
		player.CollisionOnFront(others[1]);
		// Timeline: 3.5 s after the first cap but only 1.5 s after the latest, so the latest cap
		// still holds. UpdateSpeed is forced so the value is current when read.
		Host.Run(1.5f);
		player.SendMessage("UpdateSpeed");
		Assert.Equal(cap, player.speed);
		// Now 3.5 s after the latest cap, so the horse is back to its own speed.
		Host.Run(2f);
		Assert.Equal(own, player.speed);
	}

	[Fact]
	public void TheCareerScreenCountsTrophiesAndListsTheGoldOnes()
	{
		Breed("Dusk", "Female");
		// Two gold trophies, one for each horse, and one silver. The won count and the gold list
		// below come from these.
		SelectedHorse.UpdateHorseData("racePlace", "2");
		DQCareer.addHorseTrophy("goldtrophy", "Comet", "03/01/2026 10:15:00");
		DQCareer.addHorseTrophy("goldtrophy", "Dusk", "03/02/2026 11:20:00");
		DQCareer.addHorseTrophy("silvertrophy", "Comet", "03/03/2026 12:00:00");
		// The log prefab must exist before the career scene builds its list from it.
		Wire(Host.Prefab("HorseLogsPrefab").AddComponent<HorseLogs>());
		Load("Career");
		GameObject root = Root();
		CareerController career = Wire(Make<CareerController>("Career", root));
		career.parentGrid.gameObject.AddComponent<UIGrid>();
		root.SetActive(true);
		// A short run lets the career controller fill its labels and grid.
		Host.Run(0.2f);

		Assert.Equal("Won: 2", career.raceWon.text);
		Assert.Equal("Place: 2", career.racePlace.text);
		Assert.Equal("Gold Derby Trophy", career.titleDisplay.text);
		// Only the two gold trophies get log rows; the silver one is counted elsewhere but not
		// listed.
		Assert.Equal(2, career.parentGrid.childCount);
		HorseLogs dusk = career.parentGrid.GetComponentsInChildren<HorseLogs>().Single(l => l.horseName == "Dusk");
		Assert.Equal("femaleIcon", dusk.gender.spriteName);
		// The stored timestamp is split at the space, into the time and date labels.
		Assert.Equal("11:20:00", dusk.time.text);
		Assert.Equal("03/02/2026", dusk.date.text);
	}
}

/// A straight track with its named triggers. What the physics engine does is done here: after
/// each frame, each racer that passed a trigger enters it.
class Track
{
	/// <summary>
	/// One straight spline from the origin along z for the given length, so a racer's path distance
	/// maps directly to a position on it.
	/// </summary>
	public readonly MegaShape path;
	/// <summary>
	/// Kept in the given order with duplicates, so a name listed twice fires at both distances.
	/// </summary>
	readonly (string name, float at)[] triggers;
	/// <summary>
	/// One collider per distinct name, shared by every trigger entry with that name.
	/// </summary>
	readonly Dictionary<string, Collider> colliders = new Dictionary<string, Collider>();
	/// <summary>
	/// Each racer's distance after the last step. A racer not yet seen counts as −1, so a trigger
	/// at distance 0 still fires on its first step.
	/// </summary>
	readonly Dictionary<RacerController, float> passed = new Dictionary<RacerController, float>();

	public Track(GameObject root, float length, params (string name, float at)[] triggers)
	{
		this.triggers = triggers;
		path = new GameObject("Track").AddComponent<MegaShape>();
		path.transform.parent = root.transform;
		path.splines.Add(new MegaSpline(Vector3.zero, new Vector3(0f, 0f, length)));
		foreach (var trigger in triggers)
			if (!colliders.ContainsKey(trigger.name))
			{
				colliders[trigger.name] = new GameObject(trigger.name).AddComponent<BoxCollider>();
				colliders[trigger.name].transform.parent = root.transform;
			}
	}

	/// <summary>
	/// After the frame, every trigger crossed in this step is sent to the racer. Example: from 29.8
	/// to 30.3 the "Pre-Finish Line" at 30 fires. The test before &lt; at &lt;= now fires each
	/// crossing exactly once, even if a racer stops on a trigger.
	/// </summary>
	public void Step(float seconds = 0.1f)
	{
		Host.Step(seconds);
		foreach (RacerController racer in RacerController.racers)
		{
			float before = passed.TryGetValue(racer, out float d) ? d : -1f;
			float now = racer.pathFollower.distance;
			foreach (var trigger in triggers)
				if (before < trigger.at && trigger.at <= now)
					racer.horseHolder.SendMessage("OnTriggerEnter", colliders[trigger.name]);
			passed[racer] = now;
		}
	}
}
