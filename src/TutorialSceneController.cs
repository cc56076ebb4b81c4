/*
 * Runs a scene's tutorial steps one after another, showing each through TutorialUIController. It
 * saves the next step's index in PlayerPrefs, so progress survives reloads. It destroys itself if
 * user data marks the tutorial done, and otherwise asks once through a dialog whether to play,
 * storing the answer as 1 or -1. A condition method can skip a step, and a step with autoProceed
 * set moves on when the UI closes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

//Add this to scene to run tutorial sequences
//Using tutorial sequences are shown one at a time, the next sequence shows up
//after the previous one is completed
public class TutorialSceneController : MonoBehaviour
{
	
	/// <summary>
	/// Holds one step's settings. An empty findByName uses objectToHighlight; otherwise the object
	/// is looked up by name when the step is shown. The first object places the pointer, and a
	/// swipe step needs at least one additional object.
	/// </summary>
	[Serializable]
	public class TutSequence
	{
		public string findByName = string.Empty;
		public string description = string.Empty;
		public UIAnchor.Side labelPosition = UIAnchor.Side.Right;
		public bool disableUIColliders = true;
		
		public GameObject objectToHighlight;
		public bool includeAllColliders;
		public GameObject[] additionalObjects = new GameObject[0];
		
		public bool withPointer = true;
		public TutorialCallback.Trigger trigger;
		public float swipeTime = 1f;
		public float delay = 0;
		public bool showNextButton;
		public string customNextButtonStr = string.Empty;
		
		public bool autoProceed;
		
		public bool useSwipeAnimation;
		
		public bool disableFadeOut;
		public bool dontAttachCallback;
		
		public TutorialCondition conditionScript;
		public string conditionFunctionName = string.Empty;
		
		public bool ENDOFTUTORIAL;
	}
	
	
	public TutSequence[] sequences;
	
	//Test-helper
	public bool isDebug;
	
	//Leave false if theres a single instance of this script, true if res multiple instances
	public bool useIdAsPrefs;
	/// <summary>
	/// Forms part of the PlayerPrefs key. With useIdAsPrefs the key uses only this id; otherwise it
	/// uses the scene name plus the id.
	/// </summary>
	public string id = string.Empty;
	
	void Start ()
	{
		if (!ConfirmTutorial()) return;
		
		if (isDebug && Application.isEditor)
		{
			// In debug mode in the editor, every play restarts from step 0.
			ResetSceneTutIndex();
			Debug.LogError("Remove 'Is Debug' when finished.");
		}
		
		CheckAndShow();
	}
	
	private bool ConfirmTutorial ()
	{
		Dictionary<string, string> uData = DQData.getUdata();
		// The indexer throws if user data has no tutorialDone key.
		if(uData["tutorialDone"] == "1")
		{
			Destroy(this);
			return false;
		}
		else
		{
			return PlayerConfirmedTutorial();
		}
	}
	
	private bool PlayerConfirmedTutorial()
	{
		// Value can be 0 if never checked, -1 if the player confirmed to skip the game, and 1 for if the player wants to show tutorial
		int hasPlayerConfirmed = PlayerPrefs.GetInt("tutorialConfirmed", 0);
		if(hasPlayerConfirmed == 0)
		{
			// The two method names passed here match PlayerConfirmedYes and PlayerConfirmedNo
			// below, which receive the player's answer.
			DSGlobals.ShowDialogBox(gameObject, gameObject, "PlayerConfirmedYes", "PlayerConfirmedNo", "Proceed", "Skip", "Attention",
			                        "You are playing this game for the first time. Tap \"Proceed\" to go through the tutorial. Otherwise, tap \"Skip\".",
			                        DialogBox.Dialogs.YesNo);
			return false;
		}
		else if(hasPlayerConfirmed == -1) return false;
		
		return true;
	}
	
	private void PlayerConfirmedYes()
	{
		PlayerPrefs.SetInt("tutorialConfirmed", 1);
		
		// Coins and diamonds are granted each time this runs. The re-run of Start then passes the
		// check, because the stored value is now 1.
		CoinsController.AddCoins(700);
		DiamondsController.AddDiamonds(1);
		
		Start();
	}
	
	private void PlayerConfirmedNo()
	{
		PlayerPrefs.SetInt("tutorialConfirmed", -1);
		// Skipping marks the tutorial done, so later loads destroy this component in
		// ConfirmTutorial.
		EndTutorial();
	}
	
	private void TutorialCallback ()
	{
		// Unity's overloaded comparison makes this false once the component has been destroyed,
		// which matters because the UI can close after this object is gone.
		if (this != null)
		{
			// The index has already advanced, so closing the last step finds nothing remaining and
			// never auto-proceeds.
			if (HasRemainingSequence())
			{
				// The saved index already points past the step that closed.
				TutSequence thisSeq = sequences[GetSceneTutIndex() - 1];
				if (thisSeq != null)
				{
					if (thisSeq.autoProceed) CheckAndShow();
				}
			}
		}
	}
	
	private void CheckAndShow ()
	{
		if (HasRemainingSequence())
		{
			bool skipThis = false;
			// Skips every step whose condition returns false, up to the end of the steps. The
			// condition method must be public and take no arguments, or the lookup gives null.
			do
			{
				TutSequence currSeq = GetCurrentSequence();
				if (currSeq.conditionScript != null)
				{
					MethodInfo m = currSeq.conditionScript.GetType().GetMethod(currSeq.conditionFunctionName);
					m.Invoke(currSeq.conditionScript, null);
					// A condition method reports through SetConditionResult; false skips the step
					// and advances the saved index.
					skipThis = !currSeq.conditionScript.GetConditionResult();
					
					if (skipThis) IncrementSceneTutIndex();
				}
				else skipThis = false;
			}
			while (skipThis && HasRemainingSequence());
			
			// Every remaining step may have been skipped.
			if (!HasRemainingSequence()) return;
			CheckAndCancelInvoke("ShowCurrentSequence");
			// The show is deferred through Invoke, and cancelling first keeps repeated calls from
			// showing the same step twice.
			Invoke("ShowCurrentSequence", Mathf.Epsilon);
		}
	}
	
	private void ShowCurrentSequence ()
	{
		TutSequence sceneTuts = GetCurrentSequence();
		// If the named object is missing, only an error is logged, but the index still advances
		// below.
		if (String.IsNullOrEmpty(sceneTuts.findByName))
		{
			GameObject[] objsToHighlight = CombineObjToHighlight(sceneTuts.objectToHighlight, sceneTuts.additionalObjects);
			TutorialUIController.Show(
				objsToHighlight,
				sceneTuts.description,
				sceneTuts.labelPosition,
				!sceneTuts.disableUIColliders,
				sceneTuts.includeAllColliders,
				TutorialCallback,
				sceneTuts.showNextButton,
				sceneTuts.withPointer,
				sceneTuts.useSwipeAnimation,
				sceneTuts.trigger,
				sceneTuts.swipeTime,
				sceneTuts.delay,
				sceneTuts.disableFadeOut,
				sceneTuts.dontAttachCallback,
				sceneTuts.customNextButtonStr
				);
		}
		else
		{
			GameObject obj = GameObject.Find(sceneTuts.findByName);
			if (obj == null)
			{
				Debug.LogError("Cannot find object with name '" + sceneTuts.findByName + "'.");
			}
			else
			{
				GameObject[] objsToHighlight = CombineObjToHighlight(obj, sceneTuts.additionalObjects);
				TutorialUIController.Show(
					objsToHighlight,
					sceneTuts.description,
					sceneTuts.labelPosition,
					!sceneTuts.disableUIColliders,
					sceneTuts.includeAllColliders,
					TutorialCallback,
					sceneTuts.showNextButton,
					sceneTuts.withPointer,
					sceneTuts.useSwipeAnimation,
					sceneTuts.trigger,
					sceneTuts.swipeTime,
					sceneTuts.delay,
					sceneTuts.disableFadeOut,
					sceneTuts.dontAttachCallback,
					sceneTuts.customNextButtonStr
					);
			}
		}
		// The index advances as soon as a step is shown, before it is completed, which is why
		// TutorialCallback reads index minus one.
		IncrementSceneTutIndex();
		
		// A step marked ENDOFTUTORIAL records completion when it is shown, not when it closes.
		if(sceneTuts.ENDOFTUTORIAL)
		{
			EndTutorial();
		}
	}
	
	private GameObject[] CombineObjToHighlight (GameObject addThis, GameObject[] andThese)
	{
		// For example, two additional objects a0 and a1 give the array [addThis, a0, a1].
		int newLength = andThese.Length + 1;
		GameObject[] result = new GameObject[newLength];
		result[0] = addThis;
		
		for (int i = 1; i < result.Length; i++)
		{
			result[i] = andThese[i-1];
		}
		
		return result;
	}
	
	private void CheckAndCancelInvoke (string functionName)
	{
		if (IsInvoking(functionName)) CancelInvoke(functionName);
	}
	
	private TutSequence GetCurrentSequence ()
	{
		return sequences[GetSceneTutIndex()];
	}
	
	private bool HasRemainingSequence ()
	{
		int seqCount = sequences.Length;
		return GetSceneTutIndex() < seqCount;
	}
	
	private int GetSceneTutIndex ()
	{
		// The index is 0 when no key is stored yet.
		return PlayerPrefs.GetInt(GetSceneTutPrefs(), 0);
	}
	
	private int IncrementSceneTutIndex ()
	{
		int incrementedVal = GetSceneTutIndex() + 1;
		PlayerPrefs.SetInt(GetSceneTutPrefs(), incrementedVal);
		return incrementedVal;
	}
	
	private void ResetSceneTutIndex ()
	{
		PlayerPrefs.SetInt(GetSceneTutPrefs(), 0);
	}
	
	private string GetSceneTutPrefs ()
	{
		// For example, scene Menu with id A gives scene_tut_index_Menu_A, and with useIdAsPrefs it
		// gives scene_tut_index__A.
		string lvlPrefs = (useIdAsPrefs) ? String.Empty : Application.loadedLevelName;
		return "scene_tut_index_" + lvlPrefs + "_" + id;
	}
	
	private void EndTutorial()
	{
		DQData.UpdateUsersData("tutorialDone", "1", "string");
	}
	
	/// <summary>
	/// Builds 20 characters drawn at random from someStr.
	/// </summary>
	private static string GetRandomString ()
	{
		string someStr = "0123456789abcdefghijklmnopqrstuvwxABCDEFGHIJKLMNOPQRSTUVWXYZ";
		string result = String.Empty;
		
		for (int i = 0; i < 20; i++)
		{
			result += someStr[UnityEngine.Random.Range(0, someStr.Length)];
		}
		
		return result;
	}
}
