using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The prototype flow on its page stack, run on its ChapterData assets.</summary>
public class PrototypeTests
{
	static void Sees(params string[] parts)
	{
		string screen = Play.Screen();
		foreach (var part in parts) Assert.Contains(part, screen);
	}

	[Fact]
	public void PrototypeFlow()
	{
		Play.ToMenu();
		Player.Open("Prototype/Root");
		Play.Tap("Players3");
		Assert.Equal(3, DataLayer.Instance.PlayerCount);
		Sees("toggle Players2 off", "toggle Players3 on");
		Play.Tap("PlaySkullIsland");
		Player.Wait(1);
		// both chapters at medium with the 3-player modifier: 75 + 75 s; medium adds a starting damage
		Sees("ChapterTitle: Chapter 1: The Approach", "MissionDuration: 2 : 30 minutes", "StartingDamage: Hull: 1 damage / Sail: 1 damage");
		Play.Tap("DebugScreen");
		Player.Wait(1);
		Sees("StackSize: 2");
		Play.Tap("Back");
		Player.Wait(1);
		Play.Tap("NextScreen");
		Player.Wait(1);
		// five medium cards, three a column
		Assert.Equal(2, Object.FindObjectsOfType(typeof(CardsColumnGraphic)).Length);
		Sees("CardName: Messenger", "CardQuantity: 3");
		Play.Tap("NextScreen");
		Player.Wait(3.5f);
		Sees("TimerText: 01:14", "SpecialRules: Fog hides the reefs.");
		// fixed occurrence: an event every 20 s of the 40 s gap, from 10 s after the start
		Player.Wait(30);
		Sees("TimerText: 00:44", "EventText: A storm hits");
		Play.Tap("CloseEvent");
		Player.Wait(20);
		Sees("EventText: Mutiny on deck");
		Play.Tap("CloseEvent");
		Player.Wait(25);
		Sees("ChapterTitle: Chapter 2: The Landing");
		Play.Tap("NextScreen");
		// random occurrences: the first falls within the first 25 s of the chapter
		Player.Wait(28);
		Assert.Contains("EventText", Play.Screen());
		Play.Tap("Failed");
		Player.Wait(1);
		Sees("Description: Crew saved", "Value: 4");
		Play.Tap("Plus");
		Play.Tap("Plus");
		Sees("Value: 8", "button Plus (disabled)");
		Play.Tap("NextScreen");
		Player.Wait(2);
		// 2 x 10 + 8 x 5 = 60, above both medium thresholds (40, 55)
		Sees("FinalScore: (You gained 60 FAME)", "FameBadge1", "FameBadge2");
		Play.Tap("BackToMenu");
		Player.Wait(1);
		Sees("MenuTitle");

		// at time x60 (the overlay) a frame is 3 s of the chapter: an event whose second is stepped over still shows
		Player.Open("Prototype/Root");
		Play.Tap("PlaySkullIsland");
		Player.Wait(1);
		Play.Tap("NextScreen");
		Player.Wait(1);
		for (int i = 0; i < 59; i++) Play.Tap("TimescaleUp");
		Play.Tap("NextScreen");
		int shown = 0;
		for (int i = 0; i < 40 && Play.Find<Prototype_TimerScreen>() != null; i++)
		{
			shown = System.Math.Max(shown, Object.FindObjectsOfType(typeof(SuddenEventBasicScreen)).Length);
			Player.Wait(0.05f);
		}
		Assert.Equal(2, shown);
		Play.NoErrors();
	}
}
