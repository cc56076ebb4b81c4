// The engine's part for the boot scene ("Initializer"), which Unity would load from the scene
// file: its objects with the game's scripts, and the dialog prefabs the boot path loads.
using UnityEngine;

public static class BootScene
{
	/// Creates the boot scene's objects, as Unity does when it loads the first scene.
	public static void Build()
	{
		// The dialogs are registered first, so they are in place before any game component below
		// is added.
		RegisterDialogs();
		// A single object whose name contains a slash; no "UI Root" parent is created. It carries
		// both a Camera and a UICamera. UICamera.FindCameraForLayer returns this component
		// whatever layer is asked for.
		GameObject camera = new GameObject("UI Root/Camera");
		camera.layer = 31;
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		// Each boot script sits on its own object, named after the script.
		new GameObject("GameInitializer").AddComponent<GameInitializer>();
		new GameObject("PlayGameServicesEventListener").AddComponent<PlayGameServicesEventListener>();
		new GameObject("PluginsController").AddComponent<PluginsController>();
		new GameObject("NotificationController").AddComponent<NotificationController>();
		new GameObject("AndroidKeys").AddComponent<AndroidKeys>();
	}

	/// The dialogs that the boot path and the account screens open, with the fields their
	/// prefabs set.
	public static void RegisterDialogs()
	{
		// MigrationDialog gets three holders, all created inactive by Panel. The email, password
		// and details labels all hang under index 1 ("UpgradeFromS3"), so the order of
		// MigrationHolders must stay as it is.
		MigrationDialog migration = Host.Prefab("MigrationDialog/MigrationDialogPrefab").AddComponent<MigrationDialog>();
		migration.MigrationHolders = new[] { Panel(migration, "UpgradeExistingData"), Panel(migration, "UpgradeFromS3"), Panel(migration, "EnableCloudSave") };
		migration.txtEmail = Child<UILabel>(migration.MigrationHolders[1], "Email");
		migration.txtPassword = Child<UILabel>(migration.MigrationHolders[1], "Password");
		migration.txtMigrateDetails = Child<UILabel>(migration.MigrationHolders[1], "Details");

		DialogBox dialog = Host.Prefab("DialogBox/DialogBoxPrefab").AddComponent<DialogBox>();
		// Index 0 is the YesNo holder and index 1 is the OK holder. The Yes, No and Ok labels
		// below depend on that order.
		dialog.ButtonHolders = new[] { Panel(dialog, "YesNo"), Panel(dialog, "OK") };
		// The title and message hang directly under the dialog rather than under a holder.
		// Switching holders on or off therefore never hides them.
		dialog.lblTitle = Child<UILabel>(dialog.gameObject, "Title");
		dialog.lblMessage = Child<UILabel>(dialog.gameObject, "Message");
		dialog.lblYesActive = Child<UILabel>(dialog.ButtonHolders[0], "Yes");
		dialog.lblNoActive = Child<UILabel>(dialog.ButtonHolders[0], "No");
		dialog.lblOkActive = Child<UILabel>(dialog.ButtonHolders[1], "Ok");

		SettingsDialog settings = Host.Prefab("SettingsDialog/SettingsDialogPrefab").AddComponent<SettingsDialog>();
		settings.invalidText = Child<UILabel>(settings.gameObject, "Invalid");
		settings.soundText = Child<UILabel>(settings.gameObject, "Sound");
		settings.musicText = Child<UILabel>(settings.gameObject, "Music");
		settings.secretCodeText = Child<UILabel>(settings.gameObject, "SecretCode");

		// These dialogs only receive their component; none of their fields are set.
		Host.Prefab("SyncDialog/SyncDialogPrefab").AddComponent<SyncDialog>();
		Host.Prefab("SyncDialog/CheckAccountDialogPrefab").AddComponent<CheckAccountDialog>();
		Host.Prefab("SignInDialogBox/SignInDialogPrefab").AddComponent<SignInDialog>();
		Host.Prefab("LogoutDialog/LogoutDialogPrefab").AddComponent<LogoutDialog>();
		Host.Prefab("PopUpMenu/PopUpMenuPrefab").AddComponent<PopUpMenu>();
		Host.Prefab("AddCoinsDialog/AddCoinsDialogPrefab").AddComponent<AddCoinsDialog>();
		Host.Prefab("AddDiamondsDialog/AddDiamondsDialogPrefab").AddComponent<AddDiamondsDialog>();
	}

	/// <summary>
	/// Creates an empty child of owner with the given name and leaves it inactive. It stays hidden
	/// until something calls SetActive(true) on it.
	/// </summary>
	static GameObject Panel(Component owner, string name)
	{
		GameObject panel = new GameObject(name);
		panel.transform.parent = owner.transform;
		panel.SetActive(false);
		return panel;
	}

	/// <summary>
	/// Creates a child object of parent with the given name, adds one component of type T and
	/// returns that component rather than the object.
	/// </summary>
	static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child.AddComponent<T>();
	}
}
