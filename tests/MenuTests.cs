/*
 * Tests for the menu screens, run against the Horses scene with fresh user and career data. They
 * drive each screen by sending the message names its buttons send, and they step frames through
 * Host so spawned dialogs and loaded levels take effect. Open<T> is the shared path: it shows the
 * pop-up menu, taps one entry and returns the screen that entry opened. Several assertions compare
 * against the starting balance of 2000 coins that the fresh data gives.
 */
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Xunit;

/// The pop-up menu, settings, purchases, notifications, keys, dialogs and the developer screen.
public class MenuTests : GameTest
{
	/// A receiver of dialog callbacks, as a screen script is.
	class Receiver : MonoBehaviour
	{
		/// <summary>
		/// Records callback names in arrival order, so the dialog test can check both which
		/// callbacks ran and in what sequence.
		/// </summary>
		public readonly List<string> calls = new List<string>();
		void Yes() { calls.Add("Yes"); }
		void No() { calls.Add("No"); }
	}

	/// <summary>
	/// Runs before every test, so each test starts from newly created data files and the Horses
	/// scene. Dialog registration and the coin and diamond counters are needed by the screens that
	/// the tests open.
	/// </summary>
	public MenuTests()
	{
		DQData.createUserXML();
		DQCareer.createUserCareerXML();
		Load("Horses");
		BootScene.RegisterDialogs();
		MakeCounters();
	}

	/// <summary>
	/// Shows the menu and steps once so it exists, then taps the named entry. It steps again so the
	/// menu is destroyed and the entry's screen is spawned. It returns null when the tap opens no
	/// component of type T, which the help and overlay checks rely on.
	/// </summary>
	static T Open<T>(string tap) where T : Component
	{
		DSGlobals.ShowPopUpMenu(null);
		Host.Step();
		Object.FindObjectOfType<PopUpMenu>().SendMessage(tap);
		Host.Step();
		// Every entry must close the menu; a lingering menu would also be found by later
		// FindObjectOfType calls.
		Assert.Null(Object.FindObjectOfType<PopUpMenu>());
		return Object.FindObjectOfType<T>();
	}

	[Fact]
	public void SettingsToggleMusicAndSoundAndKeepThem()
	{
		SettingsDialog settings = Open<SettingsDialog>("TapSettings");
		Assert.Equal("ON", settings.musicText.text);
		// Both toggles flip from ON to OFF, and the static Sounds checks must agree with the
		// labels.
		settings.SendMessage("TapMusicButton");
		settings.SendMessage("TapSoundButton");
		Assert.Equal("OFF", settings.musicText.text);
		Assert.False(Sounds.ShouldPlayBGM());
		Assert.False(Sounds.ShouldPlaySFX());
		settings.SendMessage("TapCloseButton");
		Host.Step();

		// The host is reset over the same data folder, so the reopened dialog can only show OFF if
		// the choices were stored. Dialogs are registered again, as the constructor does.
		Host.Reset(DataFolder);
		BootScene.RegisterDialogs();
		settings = Open<SettingsDialog>("TapSettings");
		Assert.Equal("OFF", settings.musicText.text);
		Assert.Equal("OFF", settings.soundText.text);
	}

	[Fact]
	public void ASecretCodeCreditsWhatTheServerGrantsOnce()
	{
		// With the diamond balance of 5, the 3 granted make the 8 checked below (5 + 3).
		WebServices.AddCode("DERBY7", 500, 3);
		SettingsDialog settings = Open<SettingsDialog>("TapSettings");
		settings.secretCodeText.text = "DERBY7";
		settings.SendMessage("requestSecretCodeForm", "DERBY7");
		// Polls for up to about 300 × 10 ms while stepping frames, so the server's reply is
		// handled. The loop ends as soon as the coins leave 2000.
		for (int i = 0; i < 300 && CoinsController.GetCoins() == 2000; i++) { Thread.Sleep(10); Host.Step(); }
		Assert.Equal(2500, CoinsController.GetCoins());
		Assert.Equal(8, DiamondsController.GetDiamonds());
		Assert.StartsWith("You got 500 coins", settings.invalidText.text);

		// A pause for the first request to settle before the same code is sent again.
		for (int i = 0; i < 30; i++) { Thread.Sleep(10); Host.Step(); }
		settings.secretCodeText.text = "DERBY7";
		settings.SendMessage("requestSecretCodeForm", "DERBY7");
		// Waits for the rejection text, since the reply arrives asynchronously; the coins must
		// stay at 2500.
		for (int i = 0; i < 300 && settings.invalidText.text != "*Invalid Code!"; i++) { Thread.Sleep(10); Host.Step(); }
		Assert.Equal("*Invalid Code!", settings.invalidText.text);
		Assert.Equal(2500, CoinsController.GetCoins());
	}

	[Fact]
	public void ThePopUpMenuOpensHelpAndCloses()
	{
		// Open returns null here because the menu itself is gone; only the side effect, the page
		// opened, is checked.
		Open<PopUpMenu>("TapHelp");
		Assert.Equal("http://www.help-site.example/KB/Help/", EtceteraAndroid.lastWebPage);
		Open<PopUpMenu>("TapOverlay");
		Assert.False(DSGlobals.isPopUpActive);
		// The menu button a second time closes the open menu.
		DSGlobals.ShowPopUpMenu(null);
		// Two show calls before a frame step toggle the menu on and then off.
		DSGlobals.ShowPopUpMenu(null);
		Host.Step();
		Assert.Null(Object.FindObjectOfType<PopUpMenu>());
		Assert.False(DSGlobals.isPopUpActive);
		Open<LogoutDialog>("TapLogout");
		Assert.Equal("Initializer", Application.loadedLevelName);
	}

	[Fact]
	public void UnpaidPurchasesCreditNothingAndAPaidOneCreditsThePack()
	{
		// The coin shop is opened directly rather than through the menu.
		DSGlobals.ShowAddCoinsDialog(null);
		Host.Step();
		AddCoinsDialog shop = Object.FindObjectOfType<AddCoinsDialog>();
		Assert.False(EtceteraAndroid.spinnerShown);
		// Purchases are not yet approved, so this one fails with an alert, the spinner is not left
		// up and nothing is credited.
		shop.SendMessage("Buy1");
		Host.Step();
		Assert.False(EtceteraAndroid.spinnerShown);
		Assert.StartsWith("Failed Purchase", EtceteraAndroid.lastAlert);
		Assert.Equal(2000, CoinsController.GetCoins());

		GoogleIAB.approvePurchasesForTest = true;
		shop.SendMessage("Buy2");
		Host.Step();
		// The second pack credits 10000 coins (12000 − 2000), and the user record stores the count
		// and purchaser flag as strings.
		Assert.Equal(12000, CoinsController.GetCoins());
		Assert.Equal("1", DQData.getUdata()["purchaseCount"]);
		Assert.Equal("true", DQData.getUdata()["purchaser"]);
		shop.SendMessage("ExitDialog");

		DSGlobals.ShowAddDiamondsDialog(null);
		Host.Step();
		Object.FindObjectOfType<AddDiamondsDialog>().SendMessage("Buy1");
		Host.Step();
		Assert.True(DiamondsController.GetDiamonds() > 5);
		// The purchase count is shared across the coin and diamond shops, so it reaches "2".
		Assert.Equal("2", DQData.getUdata()["purchaseCount"]);
	}

	[Fact]
	public void PausingSchedulesRemindersAndRestedHorsesAndResumingCancelsThem()
	{
		Breed("Comet");
		Select("Comet");
		// Gives the selected horse remaining rest time, so pausing has a rested reminder to
		// schedule.
		SelectedHorse.AddRemainingRestTime(2f);
		Make<NotificationController>();
		Host.SendAll("OnApplicationPause", true);
		// Seven notifications in all, one of which names the resting horse.
		Assert.Equal(7, EtceteraAndroid.notifications.Count);
		Assert.Contains(EtceteraAndroid.notifications, n => n.Contains("Comet is well rested"));

		Host.SendAll("OnApplicationPause", false);
		Assert.Empty(EtceteraAndroid.notifications);
	}

	[Fact]
	public void TheBackKeyQuitsOnHorsesAndGoesToHorsesElsewhereAndSceneButtonsLoadTheirScene()
	{
		Make<AndroidKeys>();
		// Keys in keysUp stay pressed across steps until cleared. On the Horses scene the back key
		// quits the application.
		Input.keysUp.Add(KeyCode.Escape);
		Host.Step();
		Assert.True(Application.Quitting);

		Load("Shop");
		// A fresh key handler is made for the Shop scene; the Escape key still held sends it back
		// to Horses.
		Make<AndroidKeys>();
		Host.Step();
		// Cleared so later steps do not act on the back key again.
		Input.keysUp.Clear();
		Assert.Equal("Horses", Application.loadedLevelName);

		Button_SceneLoader button = Make<Button_SceneLoader>();
		button.sceneToLoad = "Feeding";
		button.tabToOpen = "03_WindowCare";
		button.SendMessage("OnClick");
		Host.Step();
		Assert.Equal("Feeding", Application.loadedLevelName);
		Assert.Equal("03_WindowCare", UIWindowButtonCustom.tabToOpen);
		// The loader remembers the scene it left, which is Horses after the back key.
		Assert.Equal("Horses", SceneLoader.lastSceneName);
	}

	[Fact]
	public void DialogsSendTheirCallbacksToTheirHolder()
	{
		Receiver receiver = Make<Receiver>();
		// The third and fourth arguments are method names on the receiver, and the next two are
		// the button labels. The YesNo type shows the two-button holder, index 0.
		DSGlobals.ShowDialogBox(null, receiver.gameObject, "Yes", "No", "Sure", "Nope", "Title", "Message", DialogBox.Dialogs.YesNo);
		Host.Step();
		DialogBox box = Object.FindObjectOfType<DialogBox>();
		Assert.Equal("Sure", box.lblYesActive.text);
		Assert.True(box.ButtonHolders[0].activeSelf);
		box.SendMessage("TapNo");
		Host.Step();
		Assert.Null(Object.FindObjectOfType<DialogBox>());

		// The shorter call shows the single-button holder, index 1, and wires only the "Yes"
		// callback.
		DSGlobals.ShowDialogBox(null, receiver.gameObject, "Yes", "OK", "Done", "All set.");
		Host.Step();
		box = Object.FindObjectOfType<DialogBox>();
		Assert.True(box.ButtonHolders[1].activeSelf);
		Assert.Equal("All set.", box.lblMessage.text);
		box.SendMessage("TapYes");
		// The "Yes" callback runs without a frame step, so it is delivered synchronously, after
		// the earlier "No".
		Assert.Equal(new[] { "No", "Yes" }, receiver.calls);
	}

	[Fact]
	public void TheDeveloperDataScreenRunsEachButtonsAction()
	{
		ServiceDataHolder holder = Make<ServiceDataHolder>();
		holder.outputData = Make<UILabel>("Output");
		holder.diamondValue = Make<UILabel>("DiamondValue");
		holder.coinValue = Make<UILabel>("CoinValue");
		holder.userLogin = Make<UILabel>("UserLogin");
		holder.userPhoto = Make<UITexture>("UserPhoto");
		Host.Step();
		// The login label is filled when the holder starts, which the frame step triggers.
		Assert.Equal("You are not logged in.", holder.userLogin.text);

		// Each click makes a new button whose object name selects its action, then reads the
		// shared output label.
		string Click(string button)
		{
			Make<DataButtonController>(button).SendMessage("OnClick");
			return holder.outputData.text;
		}
		Assert.Equal("XML Already Exist", Click("CreateXML"));
		// 2010 is the starting 2000 coins plus the 10 this button adds; 15 diamonds is the
		// starting 5 plus 10.
		Assert.Equal("New User Coins: 2010", Click("AddCoins"));
		Assert.Equal("New User Diamonds: 15", Click("AddDiamonds"));
		Assert.Equal("success", Click("AddHorse"));
		Assert.StartsWith("There are 1 Horse(s) Found", Click("ListAllHorse"));
		Assert.Contains("Starter: 10", Click("CheckUserXML"));
		Assert.StartsWith("There are 3 Sire Horse(s) Found", Click("ParentHorseSire"));
		Assert.Contains("coins: 2010", Click("GetUserData"));
		// Only the first line of the migration output is compared, trimmed of surrounding
		// whitespace.
		Assert.Equal("Old File not exist, unable to migrate data", Click("Migratedata").Split('\n')[0].Trim());
		// Not signed in, there is no player to show.
		Assert.StartsWith("Old File not exist", Click("GetPlayerInfo"));
		Assert.Equal("Authenticate", Click("Login"));
		Assert.Equal("Save data to Cloud Server", Click("SaveToCloud"));

		// The test login screen: a signed-in player is welcomed back and enters.
		LoginScene login = Make<LoginScene>();
		login.loginButtonLabel = Make<UILabel>("LoginLabel");
		login.logindetail = Make<UILabel>("LoginDetail");
		LoginButtonScript button = Make<LoginButtonScript>();
		button.buttonLoginText = login.loginButtonLabel;
		Host.Step();
		// The login screen reports an already signed-in player, and the click then loads the level
		// asserted below.
		Assert.Equal("Welcome back User", login.logindetail.text);
		button.SendMessage("OnClick");
		Host.Step();
		Assert.Equal("GoogleTestFinal", Application.loadedLevelName);
	}
}
