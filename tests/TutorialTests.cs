/*
 * Tests the tutorial on the Horses scene. The constructor builds the overlay prefab with its fade
 * tweens, three buttons on the NGUI layer and a three-step TutorialSceneController whose middle
 * step depends on ItemsTutorialCondition.HasHelmet. The tests answer the first-run dialog and tap
 * buttons through Tap, which allows 1.5 seconds for fades. Overlay reads the static
 * TutorialUIController.instance, so the assertions follow whichever overlay is current.
 */
using UnityEngine;
using Xunit;

/// The tutorials: the first-run offer, steps with their overlay, conditions and the end.
public class TutorialTests : GameTest
{
	/// <summary>
	/// Highlight targets for steps 0 to 2; their colliders show which button the overlay leaves
	/// tappable.
	/// </summary>
	readonly GameObject[] buttons = new GameObject[3];
	TutorialSceneController tutorial;

	public TutorialTests()
	{
		DQData.createUserXML();
		Load("Horses");
		BootScene.RegisterDialogs();
		MakeCounters();

		GameObject prefab = Host.Prefab("Tutorial/UI Root (Tutorial)");
		TutorialUIController overlay = Wire(prefab.AddComponent<TutorialUIController>());
		overlay.fadeInTween = Child<TweenAlpha>(overlay, "FadeIn");
		overlay.fadeOutTween = Child<TweenAlpha>(overlay, "FadeOut");
		// When the fade-out finishes it calls Disable on the prefab; the assertions that the
		// overlay is inactive follow from this.
		overlay.fadeOutTween.eventReceiver = prefab;
		overlay.fadeOutTween.callWhenFinished = "Disable";
		overlay.fadeOutTween.enabled = overlay.fadeInTween.enabled = false;
		overlay.swipeTween.enabled = false;

		GameObject root = Root();
		for (int i = 0; i < 3; i++)
		{
			buttons[i] = Child<BoxCollider>(root.transform, "Button" + i).gameObject;
			buttons[i].layer = LayerMask.NameToLayer("NGUI");
		}
		tutorial = Make<TutorialSceneController>("Tutorial", root);
		ItemsTutorialCondition condition = Make<ItemsTutorialCondition>("Condition", root);
		// Step 0 moves on by itself, step 1 shows only when HasHelmet holds, and step 2 ends the
		// tutorial.
		tutorial.sequences = new[] {
			new TutorialSceneController.TutSequence { objectToHighlight = buttons[0], description = "Tap your horse", autoProceed = true },
			new TutorialSceneController.TutSequence { objectToHighlight = buttons[1], description = "Your helmet", autoProceed = false,
				conditionScript = condition, conditionFunctionName = "HasHelmet" },
			new TutorialSceneController.TutSequence { objectToHighlight = buttons[2], description = "Off to the races", ENDOFTUTORIAL = true } };
		// One frame passes before the root is activated and another after it.
		Host.Step();
		root.SetActive(true);
		Host.Step();
	}

	static TutorialUIController Overlay { get { return TutorialUIController.instance; } }

	void Tap(int button)
	{
		buttons[button].SendMessage("OnClick");
		Host.Run(1.5f);
	}

	[Fact]
	public void ProceedingPaysAndRunsTheStepsAndAStepWhoseConditionFailsIsSkipped()
	{
		Assert.StartsWith("You are playing this game for the first time", Object.FindObjectOfType<DialogBox>().message);
		Answer("TapYes");
		// On a fresh user, accepting the offer leaves 2700 coins and 6 diamonds.
		Assert.Equal(2700, CoinsController.GetCoins());
		Assert.Equal(6, DiamondsController.GetDiamonds());
		Host.Step();
		Assert.Equal("Tap your horse", Overlay.tooltipLabel.text);
		Assert.True(Overlay.gameObject.activeSelf);
		Assert.False(buttons[1].GetComponent<Collider>().enabled);
		Assert.True(buttons[0].GetComponent<Collider>().enabled);

		// With no helmet, step 1 is skipped and the tutorial jumps to step 2. Reaching the end
		// step already writes tutorialDone as "1".
		Tap(0);
		Assert.Equal("Off to the races", Overlay.tooltipLabel.text);
		Assert.Equal("1", DQData.getUdata()["tutorialDone"]);
		Tap(2);
		// Finishing hides the overlay and turns the other buttons' colliders back on.
		Assert.False(Overlay.gameObject.activeSelf);
		Assert.True(buttons[1].GetComponent<Collider>().enabled);

		// A tutorial whose last step's condition fails ends after the step before it.
		DQData.UpdateUsersData("tutorialDone", "0", "string");
		// A second controller, with tutorialDone reset, runs steps 0 and 1 only. Its last step
		// fails its condition, so tapping step 0 ends it.
		TutorialSceneController more = Make<TutorialSceneController>("More");
		more.id = "more";
		more.sequences = new[] { tutorial.sequences[0], tutorial.sequences[1] };
		Host.Step();
		Tap(0);
		Assert.False(Overlay.gameObject.activeSelf);
	}

	[Fact]
	public void AStepShowsWhenItsConditionHoldsAndSkippingEndsTheTutorial()
	{
		// Buying a helmet first makes HasHelmet hold, so step 1 shows and tutorialDone stays "0".
		DQData.PurchasedJockeyEqupment("helmets", 0);
		Answer("TapYes");
		Host.Step();
		Tap(0);
		Assert.Equal("Your helmet", Overlay.tooltipLabel.text);
		Assert.Equal("0", DQData.getUdata()["tutorialDone"]);

		// Data and prefs are wiped and a new controller starts. Declining the offer marks the
		// tutorial done, stores -1 as tutorialConfirmed and creates no overlay.
		Host.Reset(DataFolder);
		PlayerPrefs.DeleteAll();
		DQData.createUserXML();
		TutorialSceneController again = Make<TutorialSceneController>();
		again.sequences = tutorial.sequences;
		BootScene.RegisterDialogs();
		Answer("TapNo");
		Assert.Equal("1", DQData.getUdata()["tutorialDone"]);
		Assert.Equal(-1, PlayerPrefs.GetInt("tutorialConfirmed"));
		Assert.Null(TutorialUIController.instance);
	}
}
