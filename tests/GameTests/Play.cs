using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game in the player as a fresh run of the app, and drives it as a user would.</summary>
public static class Play
{
	/// <summary>A new run of the app: game statics as at launch; keepSave keeps PlayerPrefs (the saved campaign and settings).</summary>
	public static void Launch(bool keepSave = false)
	{
		if (!keepSave) PlayerPrefs.DeleteAll();
		DataLayer.goToMenu = true;
		DataLayer.goToEnding = false;
		DataLayer.Campaign.currentCampaign = null;
		DataLayer.Session.TheKingOfPirates.PlayerFame = 0;
		DataLayer.Session.TheKingOfPirates.BlackBeardFame = 0;
		Player.Start();
	}

	/// <summary>Launches and waits through the splash into the main menu.</summary>
	public static void ToMenu(bool keepSave = false)
	{
		Launch(keepSave);
		Player.Wait(7);
	}

	public static string Screen() { return Player.Screen(); }

	public static void Tap(string name) { Assert.True(Player.Tap(name), "tap " + name); }

	public static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

	/// <summary>No exception or error logged since the launch.</summary>
	public static void NoErrors() { Assert.Empty(PlayerLoop.Errors); }
}
