using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game in the player as a fresh run of the app, and drives it as a user would.</summary>
public static class Play
{
	/// <summary>A new run of the app: game statics as at launch; PlayerPrefs (the saved campaign and settings) read again from
	/// PLAYERPREFS_FILE, empty without it.</summary>
	public static void Launch()
	{
		DataLayer.goToMenu = true;
		DataLayer.goToEnding = false;
		DataLayer.Campaign.currentCampaign = null;
		DataLayer.Session.TheKingOfPirates.PlayerFame = 0;
		DataLayer.Session.TheKingOfPirates.BlackBeardFame = 0;
		Player.Start();
	}

	/// <summary>Launches and waits through the splash into the main menu.</summary>
	public static void ToMenu()
	{
		Launch();
		Player.Wait(7);
	}

	public static string Screen() { return Player.Screen(); }

	public static void Tap(string name) { Assert.True(Player.Tap(name), "tap " + name); }

	/// <summary>The tabs' next button; on board setup, its parrot help pages first, as Next waits for them.</summary>
	public static void NextTab()
	{
		if (Find<MissionTab_BoardSetup>() != null) { Tap("ParrotNext"); Tap("ParrotNext"); }
		Tap("NextButton");
		Player.Wait(1);
	}

	public static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

	/// <summary>No exception or error logged since the launch.</summary>
	public static void NoErrors() { Assert.Empty(PlayerLoop.Errors); }
}
