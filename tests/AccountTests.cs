/*
 * Drives the game from its boot scene through start-up routing, cloud sign-in, background backup,
 * logout and the two kinds of profile migration, then checks the loaded scene, the user data and
 * the snapshot files. Tests that need an upload write local data first and then boot or sign in.
 * The cloud side is watched through files under the data folder's GooglePlayCloud folder. Restart
 * and SignIn are shared steps: Restart boots again on the same files with no session, and SignIn
 * returns only once the data counts as synced.
 */
using System.IO;
using System.Threading;
using Prime31;
using UnityEngine;
using Xunit;

/// Boot routing, sign-in, cloud save, logout and migration, run from the boot scene.
public class AccountTests : GameTest
{
	/// <summary>
	/// Path of one uploaded snapshot for player-0001; tests read it to see what was uploaded and
	/// write it to seed a cloud copy before booting.
	/// </summary>
	static string Cloud(string snapshot) { return Path.Combine(DataFolder, "GooglePlayCloud", "player-0001", snapshot); }
	/// <summary>
	/// Writing this file with the player id makes the next boot sign in and sync without the
	/// sign-in dialog, as the backup and newer-copy tests rely on.
	/// </summary>
	static string SignedInBefore { get { return Path.Combine(DataFolder, "GooglePlayCloud", "signed-in-before"); } }

	/// Steps frames of a tenth of a second, with real time in each so that HTTP answers can
	/// arrive, until the condition holds (at most 300 frames).
	static void RunUntil(System.Func<bool> done)
	{
		// Each frame advances game time by 0.1 s after a 10 ms sleep, so the wait is capped at
		// about 30 s of game time and 3 s of real time; a condition still false then is left for
		// the caller's assertion to catch.
		for (int i = 0; i < 300 && !done(); i++)
		{
			Thread.Sleep(10);
			Host.Step(0.1f);
		}
	}

	static void Restart()
	{
		// Resets the host on the same data folder, so files written so far survive, and clears the
		// sign-in session so the boot starts signed out.
		Host.Reset(DataFolder);
		PlayGameServices.ResetSession();
		Boot();
	}

	/// Signs in from the sign-in dialog and waits until the data is uploaded.
	static void SignIn()
	{
		DSGlobals.ShowSigninDialogBox();
		// One frame lets the dialog appear before the message reaches it.
		Host.Step();
		Object.FindObjectOfType<SignInDialog>().SendMessage("SignInGS");
		RunUntil(() => DQData.getUdata()["isSync"] == "1");
		Host.Step();
	}

	[Fact]
	public void BootGoesToBreedingWithoutHorsesToHorsesWithThemAndToMigrationForAnOldProfile()
	{
		Boot();
		// Six seconds is enough for the boot to route to its next scene in these tests.
		Host.Run(6f);
		Assert.Equal("ParentSelector", Application.loadedLevelName);
		Assert.False(PlayGameServices.isSignedIn());

		// With one horse bred, the same boot goes to the horse list instead of breeding.
		Breed("Comet");
		Restart();
		Host.Run(6f);
		Assert.Equal("Horses", Application.loadedLevelName);

		// The horse from above is still there, so an old profile wins over it and the boot routes
		// to migration.
		Directory.CreateDirectory(Documents + "profiles");
		File.WriteAllText(Documents + "profiles/profile.xml", "<UserData />");
		Restart();
		Host.Run(6f);
		Assert.Equal("MigrateData", Application.loadedLevelName);
	}

	[Fact]
	public void TheCloudSaveReminderShowsWhenDueAndLaterPutsItOffADay()
	{
		DQData.createUserXML();
		// An empty profiles folder without profile.xml gives the cloud-save reminder (holder 2)
		// instead of migration, and the boot waits in Initializer until it is answered.
		Directory.CreateDirectory(Documents + "profiles");
		Boot();
		Host.Run(6f);

		MigrationDialog reminder = Object.FindObjectOfType<MigrationDialog>();
		Assert.True(reminder.MigrationHolders[2].activeSelf);
		Assert.Equal("Initializer", Application.loadedLevelName);

		reminder.SendMessage("TapNo");
		Host.Step();
		Assert.Equal("ParentSelector", Application.loadedLevelName);
		// Declining stores the next reminder time about 24 hours ahead; the range allows for the
		// time the test itself takes.
		Assert.InRange((System.DateTime.Parse(DQData.getUdata()["cloudSavingReminder"]) - System.DateTime.Now).TotalHours, 23.9, 24.1);
		Assert.Null(Object.FindObjectOfType<MigrationDialog>());

		// When due again, its yes signs the player in.
		DQData.UpdateUsersData("cloudSavingReminder", System.DateTime.Now.AddDays(-1).ToString(), "string");
		Restart();
		Host.Run(6f);
		Object.FindObjectOfType<MigrationDialog>().SendMessage("TapYes");
		// Yes signs in right away, with no frame stepped, and turns cloud saving on.
		Assert.True(PlayGameServices.isSignedIn());
		Assert.Equal("1", DQData.getUdata()["cloudSaving"]);
	}

	[Fact]
	public void SigningInWithNoCloudCopyUploadsTheLocalDataAndFetchesThePlayer()
	{
		DQData.createUserXML();
		DQCareer.createUserCareerXML();
		// A horse and a trophy made before sign-in must reach both snapshots, state_data and
		// career_data.
		Breed("Comet");
		DQCareer.addHorseTrophy("goldtrophy", "Comet", "01/01/2026");
		Boot();
		Host.Run(6f);
		SignIn();
		// The photo arrives after the upload, so a second wait is needed before the player fields
		// are checked.
		RunUntil(() => GameInitializer.userPhoto != null);

		Assert.True(GameInitializer.signedIn);
		Assert.Equal("Player One", GameInitializer.playerName);
		Assert.NotNull(GameInitializer.userPhoto);
		Assert.Equal("1", DQData.getUdata()["cloudSaving"]);
		Assert.Contains("Comet", File.ReadAllText(Cloud("state_data")));
		// The career the player made before signing in is kept and uploaded.
		Assert.Equal(1, DQCareer.CountHorseTrophy("Comet", "goldtrophy"));
		Assert.Contains("Comet", File.ReadAllText(Cloud("career_data")));
		Assert.Equal("Horses", Application.loadedLevelName);

		// A later load of one snapshot alone (the developer screen's) is not checked with the
		// first sign-in's other one.
		Assert.Null(Object.FindObjectOfType<CheckAccountDialog>());
		// Loading state_data alone must not open the account check dialog.
		PlayGameServices.loadSnapshot("state_data");
		Assert.Null(Object.FindObjectOfType<CheckAccountDialog>());
	}

	[Fact]
	public void ANewerCloudCopyReplacesTheLocalDataAndTheSyncDialogRoutes()
	{
		DQData.createUserXML();
		DQCareer.createUserCareerXML();
		Breed("Cloudy");
		DQCareer.addHorseTrophy("goldtrophy", "Cloudy", "01/01/2026");
		// Only the folder of the path is used, so every snapshot can be written into it.
		Directory.CreateDirectory(Path.GetDirectoryName(Cloud("x")));
		// The cloud copy is taken while the local data holds the horse and trophy; the two create
		// calls after it then reset the local files, so only the cloud has them.
		File.Copy(Documents + "UserData.xml", Cloud("state_data"));
		File.Copy(Documents + "Career.xml", Cloud("career_data"));
		File.WriteAllText(SignedInBefore, "player-0001");
		DQData.createUserXML();
		DQCareer.createUserCareerXML();

		Boot();
		Host.Run(4f);
		// After four seconds the sync dialog is up and the cloud copy has already replaced the
		// empty local data, career included.
		Assert.NotNull(Object.FindObjectOfType<SyncDialog>());
		Assert.Equal("Cloudy", DQData.getHorseList()[0]["name"]);
		Assert.Equal(1, DQCareer.CountHorseTrophy("Cloudy", "goldtrophy"));
		Host.Run(6f);
		Assert.Equal("Horses", Application.loadedLevelName);
	}

	[Fact]
	public void WhileSignedInTheDataIsBackedUpEveryFiveMinutes()
	{
		DQData.createUserXML();
		Breed("Comet");
		Directory.CreateDirectory(Path.GetDirectoryName(Cloud("x")));
		File.WriteAllText(SignedInBefore, "player-0001");
		Boot();
		// Ten seconds in half-second frames; the boot signs in on its own because of the file
		// written above.
		Host.Run(10f, 0.5f);
		Assert.Equal("Horses", Application.loadedLevelName);
		Make<UICamera>().gameObject.layer = 31;
		DQData.UpdateUsersData("coins", "123", "int");
		// A coin write marks the data unsynced until the next backup.
		Assert.Equal("0", DQData.getUdata()["isSync"]);

		// 330 s passes the five-minute backup; the snapshot holds the starting 2000 coins plus
		// 123, so 2123.
		Host.Run(330f, 0.5f);
		Assert.Equal("1", DQData.getUdata()["isSync"]);
		Assert.Contains("<coins>2123</coins>", File.ReadAllText(Cloud("state_data")));
	}

	[Fact]
	public void TheSaveIconShowsUnsyncedDataAndUploadsIt()
	{
		DQData.createUserXML();
		DQCareer.createUserCareerXML();
		// Authenticates directly, with no sign-in dialog and no boot, so nothing has been uploaded
		// yet and the icon stays hidden.
		PlayGameServices.authenticate();
		TabbedButtons bar = Make<TabbedButtons>("TopBar");
		bar.checkedIcon = new GameObject("Saved");
		Host.Run(3f);
		Assert.False(bar.checkedIcon.activeSelf);

		// The check uploads unsynced data at once, records the player id and shows the icon; it is
		// still shown 20 s later.
		bar.SendMessage("CheckSaveIcon");
		Assert.True(bar.checkedIcon.activeSelf);
		Assert.Equal("1", DQData.getUdata()["isSync"]);
		Assert.Equal("player-0001", DQData.getUdata()["playerID"]);
		Assert.True(File.Exists(Cloud("career_data")));

		Host.Run(20f);
		Assert.True(bar.checkedIcon.activeSelf);
	}

	[Fact]
	public void LogoutUploadsSignsOutAndReturnsToTheStartWhereTheNextSignInIsHeard()
	{
		DQData.createUserXML();
		DQCareer.createUserCareerXML();
		Breed("Comet");
		Boot();
		Host.Run(6f);
		SignIn();
		// Added after sign-in, so the data is unsynced when logout starts: 2000 + 100 = 2100 must
		// still be uploaded.
		DQData.UpdateUsersData("coins", "100", "int");
		// A career file gone missing is made again, and the logout goes on.
		File.Delete(Documents + "Career.xml");
		DSGlobals.ShowPopUpMenu(null);
		Host.Step();
		Object.FindObjectOfType<PopUpMenu>().SendMessage("TapLogout");
		// Seven seconds covers the upload, the sign-out and the load of Initializer.
		Host.Run(7f);

		Assert.False(PlayGameServices.isSignedIn());
		Assert.Contains("<coins>2100</coins>", File.ReadAllText(Cloud("state_data")));
		Assert.Equal("0", DQData.getUdata()["cloudSaving"]);
		Assert.Equal("Initializer", Application.loadedLevelName);

		// The boot scene's objects come again, the boot routes on, and signing in is heard. The
		// plugins are kept from the first boot, so no start-up ad is shown again.
		StringWriter log = new StringWriter();
		// Console output is captured while the boot scene is rebuilt, to show that no interstitial
		// ad is logged by the second boot.
		TextWriter console = System.Console.Out;
		System.Console.SetOut(log);
		BootScene.Build();
		Host.Run(6f);
		System.Console.SetOut(console);
		Assert.DoesNotContain("Interstitial ad", log.ToString());
		Assert.Equal("Horses", Application.loadedLevelName);
		// The 50 coins are added while signed out; signing in again uploads 2100 + 50 = 2150.
		DQData.UpdateUsersData("coins", "50", "int");
		SignIn();
		Assert.Equal("1", DQData.getUdata()["cloudSaving"]);
		Assert.Contains("<coins>2150</coins>", File.ReadAllText(Cloud("state_data")));
	}

	/// A new profile on the migration screen, which asks about the old one.
	static MigrationDialog AskToMigrate()
	{
		// Each call starts a new empty profile, so a refusal leaves no horses, then opens the
		// migration screen and runs it for one short frame.
		DQData.createUserXML();
		Load("MigrateData");
		Make<MigrateScript>();
		Host.Run(0.1f);
		return Object.FindObjectOfType<MigrationDialog>();
	}

	[Fact]
	public void TheOldLocalProfileIsMigratedOrLeftAsThePlayerChooses()
	{
		DQData.createUserXML();
		// The profile with the horse is copied to the old profile path, and AskToMigrate then
		// replaces the current one with an empty profile.
		Breed("Oldie");
		Directory.CreateDirectory(Documents + "profiles");
		File.Copy(Documents + "UserData.xml", Documents + "profiles/profile.xml");
		BootScene.RegisterDialogs();

		MigrationDialog dialog = AskToMigrate();
		Assert.True(dialog.MigrationHolders[0].activeSelf);
		dialog.SendMessage("TapYes");
		Host.Step();
		// migrate records the answer: "1" after yes, "2" after no.
		Assert.Equal("1", DQData.getUdata()["migrate"]);
		Assert.Equal("Oldie", DQData.getHorseList()[0]["name"]);
		Assert.Equal("Horses", Application.loadedLevelName);

		AskToMigrate().SendMessage("TapNo");
		Host.Step();
		Assert.Equal("2", DQData.getUdata()["migrate"]);
		Assert.Empty(DQData.getHorseList());
		Assert.Equal("ParentSelector", Application.loadedLevelName);

		// The migrate button still offers the old profile after a no and imports it when clicked.
		MigrateButton button = Make<MigrateButton>();
		button.buttonText = Make<UILabel>("Text");
		button.logindetail = Make<UILabel>("Detail");
		button.buttonText.text = "MIGRATE";
		button.SendMessage("OnClick");
		Host.Step();
		Assert.Equal("Oldie", DQData.getHorseList()[0]["name"]);
		Assert.Equal("Horses", Application.loadedLevelName);

		// With the old profile gone by the time the player agrees, the game goes on to breeding.
		dialog = AskToMigrate();
		// The file is removed after the dialog opened, so yes finds nothing to import.
		File.Delete(Documents + "profiles/profile.xml");
		dialog.SendMessage("TapYes");
		Host.Step();
		Assert.Equal("ParentSelector", Application.loadedLevelName);
	}

	[Fact]
	public void AServerAccountMigratesWithTheRightPasswordOnly()
	{
		DQData.createUserXML();
		Breed("Faraway");
		// The server account holds a profile with one horse, and the local profile is then reset
		// to none.
		WebServices.AddAccount("rider@mail.example", "secret", File.ReadAllText(Documents + "UserData.xml"));
		DQData.createUserXML();
		Load("Horses");
		BootScene.RegisterDialogs();
		DSGlobals.ShowPopUpMenu(null);
		Host.Step();
		Object.FindObjectOfType<PopUpMenu>().SendMessage("TapS3Migration");
		Host.Step();

		MigrationDialog dialog = Object.FindObjectOfType<MigrationDialog>();
		Assert.True(dialog.MigrationHolders[1].activeSelf);
		dialog.txtEmail.text = "rider@mail.example";
		dialog.txtPassword.text = "wrong";
		dialog.SendMessage("S3Migrate");
		// The answer comes back over frames, so the test waits until the checking text is
		// replaced.
		RunUntil(() => dialog.txtMigrateDetails.text != "Checking.. please wait..");
		Assert.Equal("Invalid email / password, please try again", dialog.txtMigrateDetails.text);
		Assert.Empty(DQData.getHorseList());

		dialog.txtPassword.text = "secret";
		dialog.SendMessage("S3Migrate");
		// With the right password the profile is imported and the game goes back to Initializer.
		RunUntil(() => Application.loadedLevelName == "Initializer");
		Assert.Equal("Faraway", DQData.getHorseList()[0]["name"]);
		Assert.Equal("1", DQData.getUdata()["S3migration"]);
		Assert.Equal("Initializer", Application.loadedLevelName);
	}
}
