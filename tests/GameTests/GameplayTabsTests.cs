/*
 * Checks scene 2's chapter tabs and card info popups by driving the game through the Play helpers
 * and reading its text screen dump. Shows needs each expected line to equal a whole screen line.
 * Assert.Contains is used where only part of a line is checked. Gameplay jumps straight into a
 * mission and chapter by setting the session and loading scene 2, while ChapterTabs also reaches
 * it once through the menu, map and briefing. CardInfo opens each info button's popup and checks
 * its title, description and closing.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Scene 2's chapter tabs and the card info popup.</summary>
public class GameplayTabsTests
{
	/// <summary>
	/// Expected texts go through the same localization lookup as the game, so the assertions hold
	/// in whatever language is active.
	/// </summary>
	static string L(string key) { return LocalizationManager.LocalizedString(key); }

	/// <summary>
	/// Each screen line has trailing whitespace trimmed and must match an expected line exactly; a
	/// longer line that merely contains the text does not count.
	/// </summary>
	static void Shows(params string[] lines)
	{
		var screen = Play.Screen().Split('\n').Select(l => l.TrimEnd()).ToList();
		foreach (var line in lines) Assert.True(screen.Contains(line), "not shown: " + line);
	}

	static void Next() { Play.NextTab(); }

	/// <summary>Scene 2 of that mission and chapter, started from the menu as the briefing does.</summary>
	static void Gameplay(int mission, int chapter)
	{
		// Relaunching first means no session or scene state from an earlier step carries into this
		// mission; the wait lets scene 2 build its tabs before the screen is read.
		Play.ToMenu();
		DataLayer.Session.StartMission(mission);
		DataLayer.Session.CurrentChapter = chapter;
		SceneManager.LoadScene(2);
		Player.Wait(3);
	}

	[Fact]
	public void ChapterTabs()
	{
		Play.ToMenu();
		Play.Tap("StartButton");
		Player.Wait(3);
		Play.Tap("Island0");
		Player.Wait(2);
		Play.Tap("StartBrief");
		Player.Wait(3);
		// On the first tab, the mission index is shown one-based (mission 0 formats as 1), and the
		// toggle for the next tab is still disabled because it has not been reached.
		Shows("text   TabTitle: " + L("TAB_TITLE_0"), "text   MissionIndex: " + string.Format(L("MSN_INDEX"), 1), "text   Story: " + L("MSN_1_STORY"), "toggle Tab1 off (disabled)");
		Next();
		Shows("text   CardName: " + L("CARD_NAME_Rock"), "text   TokenName: " + L("CARD_NAME_Token_Rest"), "button Token_Rest_Info");
		Next();
		// The ship status tab for this mission has five life points; DoesNotContain rules out a
		// sixth, since Shows only checks that lines are present.
		Shows("text   Speed: 2", "image  LifePoint5 fill 1.00", "text   DamageHullCount: 1");
		Assert.DoesNotContain("LifePoint6", Play.Screen());
		Next();
		// NextButton stays disabled on board setup until the parrot help is paged through: two
		// ParrotNext taps reach the placement page and enable it, and two ParrotPrevious taps
		// return to the first page.
		Shows("text   ShipFrontName: " + L("CARD_NAME_Rock"), "text   ParrotHelp: " + L("MSN_BOARDSETUP_SHIPFRONT_R1"), "text   Quantity: 2", "button NextButton (disabled)");
		Play.Tap("ParrotNext");
		Play.Tap("ParrotNext");
		Shows("text   ParrotHelp: " + L("MSN_BOARDSETUP_CARDSPLACEMENT_R1"), "button NextButton");
		Play.Tap("ParrotPrevious");
		Play.Tap("ParrotPrevious");
		Shows("text   ParrotHelp: " + L("MSN_BOARDSETUP_SHIPFRONT_R1"));
		Next();
		// On the last tab, the next button's label becomes the short start label.
		Shows("text   TotalRounds: " + string.Format(L("TAB_OBJ_ROUNDS_NUM"), 2), "text   NextLabel: " + L("BRIEF_BTN_STARTSHORT"));
		Assert.Contains(L("MSN_1_OBJ_2"), Play.Screen());
		// A tab already visited can be tapped to jump back to it, and the later tab's toggle is
		// now enabled but off.
		Play.Tap("Tab1");
		Player.Wait(1);
		Shows("text   TabTitle: " + L("TAB_TITLE_1"), "toggle Tab1 on", "toggle Tab4 off");
		Play.Tap("Tab4");
		Player.Wait(1);
		// The timer screen is not opened by arriving on the goal tab; only pressing Next from it
		// starts the timer.
		Assert.Null(Play.Find<ABTimerScreen>());
		Next();
		Assert.NotNull(Play.Find<ABTimerScreen>());

		// a later chapter with a custom tab: resume, board setup, custom tab, goal
		Gameplay(0, 1);
		// A later chapter opens on a resume tab that reports the rounds left, then moves on to
		// board setup, the custom tab and the goal tab.
		Shows("text   TabTitle: " + L("TAB_TITLE_6"), "text   RoundsLeft: " + string.Format(L("TAB_RESUME_ROUNDS_NUM"), 1));
		Next();
		Shows("text   ShipFrontName: " + L("CARD_NAME_Fog"), "text   ParrotHelp: " + L("MSN_BOARDSETUP_SHIPFRONT_R2R3"));
		Next();
		Shows("text   TabTitle: " + L("TAB_TITLE_5"), "text   CustomTabText: " + L("PTB_T_0_1"));
		Next();
		Shows("text   TabTitle: " + L("TAB_TITLE_4"), "toggle Tab4 off (disabled)");

		// chapter 1 of the kraken: upgrades and tokens in their own columns, six tabs
		Gameplay(7, 0);
		// In this mission's chapter 0, the cards tab puts upgrades and tokens in their own
		// columns, each with its own info button.
		Next();
		Shows("text   UpgradeName: " + L("CARD_NAME_Upgrade_Berta"), "button Upgrade_Berta_Info", "text   TokenName: " + L("CARD_NAME_Token_KrakenHead"));
		// Four more steps from the cards tab reach the goal tab, which here is the sixth tab (Tab5
		// on).
		for (int i = 0; i < 4; i++) Next();
		Shows("text   TabTitle: " + L("TAB_TITLE_4"), "toggle Tab5 on");
		// Fails if PlayerLoop recorded any exception or error since the last launch.
		Play.NoErrors();
	}

	/// <summary>
	/// The popup must be parented to ABRootCanvas, must take its description from the CARD_DESC_
	/// key built from the enum name, and must be gone after its first button is tapped.
	/// </summary>
	static void PopupShows(string title, CardsDeckEnum card)
	{
		var popup = Play.Find<CardDescriptionPopup>();
		Assert.NotNull(popup);
		Assert.Equal("ABRootCanvas", popup.transform.parent.name);
		Assert.Equal(title, popup.titleLabel.text);
		Assert.Equal(L("CARD_DESC_" + card), popup.messageLabel.text);
		Play.Tap(popup.popupButtons[0].name);
		Assert.Null(Play.Find<CardDescriptionPopup>());
	}

	[Fact]
	public void CardInfo()
	{
		Gameplay(7, 0);
		Next();
		Play.Tap("CardInfo");
		string title = Play.Find<CardDescriptionPopup>().titleLabel.text;
		// The test does not fix which card the info button shows; it recovers the card from the
		// popup title by taking the first enum value below 50 whose localized name matches.
		var card = Enum.GetValues<CardsDeckEnum>().First(c => (int)c < 50 && c.CardLocalizedName() == title);
		Assert.Contains("text   CardName: " + title, Play.Screen());
		PopupShows(title, card);
		Play.Tap("Upgrade_Berta_Info");
		// Upgrade, token and hull popups are expected to show an empty title; only the card and
		// ship front popups carry the card's name.
		PopupShows("", CardsDeckEnum.Upgrade_Berta);
		Play.Tap("Token_KrakenHead_Info");
		PopupShows("", CardsDeckEnum.Token_KrakenHead);
		Next();
		Play.Tap("ShipHullInfo");
		PopupShows("", CardsDeckEnum.Ship_Hull);
		Next();
		Play.Tap("ShipFrontInfo");
		// The expected ship front is the first surroundings entry of the first chapter-1 element
		// in the current mission's data.
		var front = DataLayer.Session.GetCurrentMissionData().chapters[1].list[0].surroundings[0].cardId;
		PopupShows(front.CardLocalizedName(), front);
		Play.NoErrors();
	}
}
