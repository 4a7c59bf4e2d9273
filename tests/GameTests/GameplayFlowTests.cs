using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Scene 2 from the timer on: events, chapter end, end inputs, mission end, the king of pirates' votes; and the rules under them.</summary>
public class GameplayFlowTests
{
	/// <summary>
	/// Expected texts come from the localization data through this, so the assertions follow the
	/// localized strings rather than fixed words.
	/// </summary>
	static string L(string key) { return LocalizationManager.LocalizedString(key); }

	/// <summary>
	/// A line matches only as a whole, after trailing whitespace such as the '\r' left by splitting
	/// on '\n' is trimmed; a mere substring, which Assert.Contains on the whole screen accepts, is
	/// not enough here.
	/// </summary>
	static bool Showing(string line) { return Play.Screen().Split('\n').Any(l => l.TrimEnd() == line); }

	/// <summary>
	/// The failure message carries the whole screen, so a failed expectation shows what was visible
	/// instead.
	/// </summary>
	static void Shows(params string[] lines) { foreach (var line in lines) Assert.True(Showing(line), "not shown: " + line + "\n" + Play.Screen()); }

	/// <summary>What the game printed while the action ran (analytics, logs).</summary>
	static string Log(Action action)
	{
		var console = Console.Out;
		var output = new StringWriter();
		// The finally restores the real console even when the action throws; without it every
		// later write of the test run would go into this writer.
		Console.SetOut(output);
		try { action(); } finally { Console.SetOut(console); }
		return output.ToString();
	}

	/// <summary>Scene 2 of that mission as the briefing starts it (the mission unlocked), at that chapter's tabs; in a new run of the app, or from the map.</summary>
	static void Gameplay(int mission, int difficulty = 0, int players = 2, int chapter = 0, bool newRun = true)
	{
		// With newRun false the scene loads on top of the state the earlier steps left, as when a
		// second mission is started from the map.
		if (newRun) Play.ToMenu();
		DataLayer.Instance.Difficulty = difficulty;
		DataLayer.Instance.PlayerCount = players;
		// Only raises the campaign's current mission, so a campaign already further on keeps its
		// progress while the asked mission counts as unlocked.
		if (DataLayer.Campaign.CurrentMission() < mission) DataLayer.Campaign.SetCurrentMission(mission);
		DataLayer.Session.StartMission(mission);
		DataLayer.Session.CurrentChapter = chapter;
		SceneManager.LoadScene(2);
		Player.Wait(3);
	}

	/// <summary>The tabs' next button (after board setup's help pages) until the timer is pushed, then one second of its 3-2-1 (and the rest with wholeCountdown).</summary>
	static ABTimerScreen ToTimer(bool wholeCountdown = true)
	{
		// At most eight taps; the Find check stops as soon as the timer screen exists, so missions
		// with fewer tabs take fewer taps, and a timer that never appears leaves the return value
		// null.
		for (int i = 0; i < 8 && Play.Find<ABTimerScreen>() == null; i++) Play.NextTab();
		if (wholeCountdown) Player.Wait(2.8f);
		return Play.Find<ABTimerScreen>();
	}

	/// <summary>Runs the game until done holds, closing each event screen on the way; false after limit seconds.</summary>
	static bool Until(Func<bool> done, float limit = 300, float step = 0.5f)
	{
		// done is checked before every step and once more at the return, so the result reflects
		// the state after the last Wait; with the defaults that is at most 600 steps of half a
		// second.
		for (float t = 0; t < limit && !done(); t += step)
		{
			Player.Wait(step);
			// Any sudden event screen is closed at once, so a wait for the chapter end is not held
			// up behind an open event.
			if (Play.Find<SuddenEventBasicScreen>() != null) Play.Tap("CloseEventButton");
		}
		return done();
	}

	static bool AtChapterEnd() { return Play.Find<ABChapterEndScreen>() != null; }

	/// <summary>
	/// The bottom hourglass fill is read as the fraction of the chapter time left; the tests
	/// compare it with seconds divided by the chapter's duration.
	/// </summary>
	static float Glass() { return Play.Find<ABGameplaySharedGraphic>().bottomHourglass.fillAmount; }

	/// <summary>The chapter end of the current chapter, then completed; the inputs when it was the last.</summary>
	static void CompleteChapter()
	{
		// Fails if no chapter end appears within Until's default limit of 300 seconds.
		Assert.True(Until(AtChapterEnd));
		Play.Tap("CompletedButton");
		Player.Wait(2);
	}

	[Fact]
	public void ChapterTimer()
	{
		Gameplay(0, difficulty: 0, players: 3);
		var timer = ToTimer(false);
		// the 3-2-1 starts when the page is shown, at the end of its transition
		Shows("text   TimerText: 3", "anim   Freeze: in=True", "fx     Foam paused, emitting", "image  BottomHourglass fill 1.00");
		Player.Wait(1);
		Shows("text   TimerText: 2");
		Player.Wait(2.5f);
		Assert.Equal(ABTimerScreen.TimerState.counting, timer.TState);
		// Once counting, the countdown text is gone from the screen, and mission 0 shows no kraken
		// button.
		Assert.DoesNotContain("TimerText", Play.Screen());
		Assert.DoesNotContain("KrakenCompleteButton", Play.Screen());
		Shows("anim   Freeze: in=False", "fx     Foam playing, emitting", "anim   Lookout: play=True", "fx     HourglassSand playing, emitting");
		Assert.Contains("audio  music_gameplay (loop), music_amb_sea (loop), sfx_sand (loop)", Play.Screen());
		// the final warning comes at 11 s: the glass then holds 11 / the chapter's time for 3 players on easy
		int duration = DataLayer.Session.GetCurrentMissionData().chapters[0].list[0].GetModifiedDuration(3);
		Assert.Equal(210, duration);
		// Polled every 0.05 s so the glass read right after is close to the moment of the warning:
		// 11 / 210 is about 0.0524, compared to four decimals.
		Assert.True(Until(() => timer.finalWarningPanel.gameObject.activeSelf, 250, 0.05f));
		Assert.Equal(11f / duration, Glass(), 4);
		Player.Wait(1);
		Shows("anim   FinalWarning: blink=trigger");
		// Fifteen seconds covers the 11 seconds left at the warning plus a margin.
		Assert.True(Until(AtChapterEnd, 15));
		Shows("text   ChapterEndTitle: " + L("CHAPTER_END_TITLE"), "anim   Freeze: in=True", "fx     Foam paused, emitting");
		Player.Wait(2);   // the sand fades out
		Assert.DoesNotContain("sfx_sand", Play.Screen());
		Play.NoErrors();
	}

	[Fact]
	public void SuddenEvents()
	{
		Gameplay(1, chapter: 1);   // fixed occurrence: a merchant, a parametric and a basic event 50 s apart from 160 s
		ToTimer();
		var seen = new List<string>();
		foreach (int at in new[] { 110, 60, 10 })
		{
			// Waits until one second more than the event's time is left: for at 110 that is a fill
			// of 111 / 180, about 0.617, with 1e-5 for float error. No screen is open yet then,
			// and 1.5 s later one must be.
			Assert.True(Until(() => Glass() <= (at + 1) / 180f + 1e-5f, 200, 0.05f));
			Assert.Null(Play.Find<SuddenEventBasicScreen>());
			Player.Wait(1.5f);
			var screen = Play.Find<SuddenEventBasicScreen>();
			// The event id is the screen object's name without "(Clone)"; it builds the title's
			// key EVENT_<id>_TITLE.
			string id = screen.name.Replace("(Clone)", "");
			seen.Add(id);
			Shows("text   EventTitle: " + L("EVENT_" + id + "_TITLE"), "button CloseEventButton");
			if (id == "DrawFromSideDeck") Shows("text   EventText: Draw 1 cards from the side deck.");
			if (id == "SellCannon")
			{
				Play.Tap("MerchantNoButton");
				// Substring(17) drops the prefix "text   NoAnswer: " (7 + 10 characters); the rest
				// must be one of the localized strings whose keys share that root.
				Assert.Contains(Play.Screen().Split('\n').First(l => l.StartsWith("text   NoAnswer: ")).Substring(17), LocalizationManager.GetKeysWithRoot("MSN_8_MERCHANT_FEED_NOPE_").Select(L));
				Play.Tap("MerchantYesButton");
				Shows("text   YesAnswer: " + L("MERCHANT_DEAL"));
			}
			float glass = Glass();
			Play.Tap("CloseEventButton");
			Player.Wait(2);
			Assert.Null(Play.Find<SuddenEventBasicScreen>());
			// Closing the event lets the glass drain again within two seconds; the chapter end is
			// accepted in its place in case the time ran out meanwhile.
			Assert.True(Glass() < glass || AtChapterEnd());
		}
		// Sorted, so the check does not depend on the order in which the three events came.
		Assert.Equal(new[] { "DeadCalm", "DrawFromSideDeck", "SellCannon" }, seen.OrderBy(e => e));
		// A "{0}" still on screen would mean a format string shown without its value.
		Assert.DoesNotContain("{0}", Play.Screen());
		Play.NoErrors();
	}

	[Fact]
	public void PauseAndBackground()
	{
		Gameplay(0);
		var timer = ToTimer();
		Play.Tap("PauseButton");
		float glass = Glass();
		Player.Wait(10);
		Shows("text   PausedLabel: " + L("TIMER_PAUSED"), "anim   FreezePause: in=True", "fx     HourglassSand paused, emitting");
		// Exact equality on purpose: ten paused seconds must not move the glass at all.
		Assert.Equal(glass, Glass());
		Play.Tap("PauseButton");
		Player.Wait(3);
		Assert.True(Glass() < glass);
		Assert.False(Showing("text   PausedLabel: " + L("TIMER_PAUSED")));
		// Going to the background and back must bring up the exit prompt with the timer paused;
		// cancelling it resumes counting.
		Player.Pause(true);
		Player.Pause(false);
		Shows("text   Title: " + L("EXIT_PROMPT_TITLE"), "button SurrenderCancelButton", "text   PausedLabel: " + L("TIMER_PAUSED"));
		Assert.Equal(ABTimerScreen.TimerState.paused, timer.TState);
		Play.Tap("SurrenderCancelButton");
		Assert.Equal(ABTimerScreen.TimerState.counting, timer.TState);
		Assert.Null(Play.Find<GenericPopup>());
		Play.NoErrors();
	}

	[Fact]
	public void SurrenderAndSunk()
	{
		Gameplay(0);
		var timer = ToTimer();
		Play.Tap("SurrenderButton");
		Shows("text   Message: " + L("EXIT_PROMPT_DESCRIPTION"), "button SurrenderConfirmButton");
		Play.Tap("SurrenderCancelButton");
		Assert.Equal(ABTimerScreen.TimerState.counting, timer.TState);
		Play.Tap("SurrenderButton");
		// Only the output of the confirm tap and the four seconds after it is captured; mission 0
		// is expected in the log as mission_index=1.
		string log = Log(() => { Play.Tap("SurrenderConfirmButton"); Player.Wait(4); });
		Assert.Contains("[Analytics] Missione abbandonata {mission_index=1, n_player=2, difficulty=Easy", log);
		Assert.Null(Play.Find<ABGameplayFSM>());
		// Back on the map after surrendering, the next island is still locked.
		Shows("toggle Island0 off", "toggle Island1 off (disabled)");

		Gameplay(0);
		ToTimer();
		Play.Tap("SunkButton");
		Shows("text   PopupTitle: " + L("SINKED_PROMPT_TITLE"));
		Play.Tap("ConfirmButton");
		Player.Wait(3);
		// Sinking leads to the result page with the defeat title, at the root canvas's page 4.
		Shows("text   ResultTitle: " + L("TAB_TITLE_9"), "anim   ABRootCanvas: pageIndex=4");
		Play.Tap("MissionEndConfirmButton");
		Player.Wait(6);
		// A lost mission 0 leaves the campaign at mission 0 with island 1 still locked.
		Assert.Equal(0, DataLayer.Campaign.CurrentMission());
		Shows("toggle Island1 off (disabled)");
		Play.NoErrors();
	}

	[Fact]
	public void KrakenEarlyEnd()
	{
		Gameplay((int)Missions.TheKraken);
		ToTimer();
		Play.Tap("KrakenCompleteButton");
		Shows("text   Title: " + L("KRAKEN_PROMPT_TITLE"), "button KrakenConfirmButton");
		Play.Tap("KrakenCancelButton");
		Assert.Null(Play.Find<GenericPopup>());
		Play.Tap("KrakenCompleteButton");
		// The analytics line for the kraken's duration is written by the confirm tap itself,
		// before any further frame.
		string log = Log(() => Play.Tap("KrakenConfirmButton"));
		Assert.Contains("[Analytics] Durata kraken {duration=", log);
		// Confirming ends the chapter at once, without waiting the timer out.
		Assert.True(AtChapterEnd());
		Play.NoErrors();
	}

	[Fact]
	public void ChapterEnd()
	{
		Gameplay(0);
		ToTimer();
		Assert.True(Until(AtChapterEnd));
		var conditions = DataLayer.Session.GetCurrentMissionData().chapters[0].list[0].endConditions;
		// The conditions are expected as the lines of one text, which the screen prints joined by
		// " / ".
		Shows("text   ActionsList: " + string.Join(" / ", conditions.Select(L)));
		Play.Tap("CompletedButton");
		// Player.Tap is used because the button may already be gone; then it only prints and
		// returns false. The chapter must still advance just once.
		Player.Tap("CompletedButton");   // a second tap while the page leaves
		Player.Wait(2);
		Shows("text   TabTitle: " + L("TAB_TITLE_6"));
		Assert.Equal(1, DataLayer.Session.CurrentChapter);
		ToTimer();
		Assert.True(Until(() => AtChapterEnd() || Play.Find<SuddenEventBasicScreen>() != null));
		Assert.Null(Play.Find<SuddenEventBasicScreen>());   // this chapter has no events
		Play.Tap("CompletedButton");
		Player.Wait(2);
		// Completing the last chapter leads to the end inputs rather than to another chapter's
		// tabs.
		Shows("text   UserInputTitle: " + L("USER_INPUT_TITLE"));

		Gameplay(0, chapter: 1);
		ToTimer();
		Assert.True(Until(AtChapterEnd));
		Play.Tap("FailedButton");
		Player.Wait(3);
		Shows("text   ResultTitle: " + L("TAB_TITLE_9"));
		// A failed chapter leads straight to the result page with a negative result.
		Assert.False(Play.Find<ABEndMissionScreen>().PositiveResult);
		Play.NoErrors();
	}

	/// <summary>Mission 0's end inputs (loot x10, escaped, hull x5): taps on the loot's and the hull's + and -, then confirm.</summary>
	static ABEndMissionScreen EndInputs(int difficulty, int loot, bool escaped, int hull, bool newRun = true)
	{
		Gameplay(0, difficulty, chapter: 1, newRun: newRun);
		ToTimer();
		CompleteChapter();
		Shows("text   InputDescription: " + L("loot"), "button DecreaseButton (disabled)", "toggle CheckToggle off", "text   InputDescription: " + L("hull"));
		// "#1" is the loot's button, the first in screen order, and "#2" the hull's. One tap more
		// than needed, then one decrease: for loot 2 that is three increases to 3 and a decrease
		// back to 2, so the decrease button, disabled at 0, is used once it is enabled.
		for (int i = 0; i < loot + 1; i++) Play.Tap("IncreaseButton#1");
		Play.Tap("DecreaseButton#1");
		if (escaped) Play.Tap("CheckToggle");
		// The hull starts at the mission's default for that difficulty, and only one of the two
		// loops runs: on medium with default 2 and hull 3, one increase.
		int hullDefault = DataLayer.Session.GetCurrentMissionData().gameEndInputs[difficulty].list[2].defValue;
		for (int i = hull; i < hullDefault; i++) Play.Tap("DecreaseButton#2");
		for (int i = hullDefault; i < hull; i++) Play.Tap("IncreaseButton#2");
		Play.Tap("InputsConfirmButton");
		Player.Wait(3);
		return Play.Find<ABEndMissionScreen>();
	}

	[Fact]
	public void EndInputsAndScore()
	{
		var end = EndInputs(1, 2, true, 3);   // medium: hull 2 by default
		// Loot times 10, 1 for escaping and hull times 5: 20 + 1 + 15 = 36.
		Assert.Equal(2 * 10 + 1 + 3 * 5, end.ResultScore);
		Assert.True(end.PositiveResult);
		end = EndInputs(1, 4, true, 1);
		Assert.Equal(4 * 10 + 1 + 1 * 5, end.ResultScore);
		// 46 beats the 36 of the winning run, yet this result is negative, so the outcome does not
		// follow the score alone.
		Assert.False(end.PositiveResult);
		Shows("text   ResultTitle: " + L("TAB_TITLE_9"));
		Play.NoErrors();
	}

	[Fact]
	public void MissionEnd()
	{
		EndInputs(0, 3, true, 2);   // easy: 30 + 1 + 10 = 41, past the first threshold (32, 57)
		Player.Wait(2);
		Shows("text   ResultTitle: " + L("TAB_TITLE_8"), "text   RecordLabel: " + L("MSN_END_NEWRECORD"), "anim   FameStars: fame=2", "text   DifficultyLabel: " + string.Format(L("MSN_RESULT_DIFFICULTYLABEL"), L("BRIEF_DIFFICULTY_0")));
		Assert.Equal(1, DataLayer.Campaign.CurrentMission());
		// The fame 2 reached is kept as mission 0's record.
		Assert.Equal(2, DataLayer.Campaign.currentCampaign.records[0]);
		Play.Tap("MissionEndConfirmButton");
		Player.Wait(1);
		Assert.NotNull(Play.Find<CardDescriptionPopup>());   // the mission's reward upgrade
		Play.Tap("UpgradePopupClose");
		Player.Wait(3);
		Shows("toggle Island1 off", "text   Done0: Completed");

		EndInputs(0, 0, true, 1, newRun: false);   // from the map again: 6, a win, no record
		Player.Wait(2);
		Shows("text   RecordLabel: " + L("MSN_END_WIN"), "anim   FameStars: fame=1");
		// The fame 1 of this run is lower, so the record stays at 2.
		Assert.Equal(2, DataLayer.Campaign.currentCampaign.records[0]);

		// Completing mission 9 and confirming its end must bring up the main menu's ending
		// overlay.
		Gameplay(9, chapter: 1);
		ToTimer();
		CompleteChapter();
		Play.Tap("CheckToggle");
		Play.Tap("InputsConfirmButton");
		Player.Wait(3);
		Play.Tap("MissionEndConfirmButton");
		Player.Wait(6);
		// Checked for null first, so a missing overlay fails as an assertion rather than with a
		// NullReferenceException.
		Assert.NotNull(Play.Find<ABMainMenuFSM>().menuUI.endingOverlay);
		Assert.True(Play.Find<ABMainMenuFSM>().menuUI.endingOverlay.activeSelf);
		Play.NoErrors();
	}

	/// <summary>A chapter of the king of pirates to its votes: the players' and Blackbeard's, then confirm.</summary>
	static void Votes(int players, int blackbeard)
	{
		ToTimer();
		CompleteChapter();
		Shows("text   InputDescription: " + L("KOP_PLAYERS_VOTES"), "text   InputDescription: " + L("KOP_BLACKBEARD_VOTES"));
		// As with the loot, one increase too many and one decrease, checking the decrease button;
		// Blackbeard's votes are only increased.
		for (int i = 0; i <= players; i++) Play.Tap("VotesIncreaseButton#1");
		Play.Tap("VotesDecreaseButton#1");
		for (int i = 0; i < blackbeard; i++) Play.Tap("VotesIncreaseButton#2");
		Play.Tap("VotesConfirmButton");
		Player.Wait(3);
	}

	[Fact]
	public void KingOfPiratesVotes()
	{
		Gameplay((int)Missions.TheKingOfPirates, difficulty: 0);
		Votes(1, 2);   // fame 1 : 2 + 2
		// Both fames are compared at once as a tuple.
		Assert.Equal((1, 4), (DataLayer.Session.TheKingOfPirates.PlayerFame, DataLayer.Session.TheKingOfPirates.BlackBeardFame));
		Shows("image  BlackbeardVoters1 fill 1.00");
		Assert.DoesNotContain("PlayerVoters1", Play.Screen());
		// surrendered, then a second run from the map: no fame carried over
		ToTimer();
		Play.Tap("SurrenderButton");
		Play.Tap("SurrenderConfirmButton");
		Player.Wait(4);
		Gameplay((int)Missions.TheKingOfPirates, difficulty: 0, newRun: false);
		Votes(1, 2);
		Assert.Equal((1, 4), (DataLayer.Session.TheKingOfPirates.PlayerFame, DataLayer.Session.TheKingOfPirates.BlackBeardFame));
		Votes(4, 3);   // 1 + 3 + 2 : 4 + 2, and easy gives the players 3: 9 : 6
		Shows("text   ResultTitle: " + L("TAB_TITLE_8"), "anim   FameStars: fame=2");
		// 3 matches the gap between the fames 9 and 6.
		Assert.Equal(3, Play.Find<ABEndMissionScreen>().ResultScore);

		Gameplay((int)Missions.TheKingOfPirates, difficulty: 2);
		Votes(2, 2);   // 2 : 2, a tie gives no bonus
		Votes(2, 1);   // 4 + 2 : 3, and hard gives Blackbeard 3: 6 : 6, a tie loses
		Shows("text   ResultTitle: " + L("TAB_TITLE_9"));
		Assert.False(Play.Find<ABEndMissionScreen>().PositiveResult);
		Play.NoErrors();
	}

	// ---------- rules: the events handlers, the fame of the mission end and of the votes ----------

	static EventsSequence Sequence(int count, int gap, params (int value, EventId id, string p)[] events)
	{
		// Each tuple becomes one sudden event: its value, its id and its parameter string.
		return new EventsSequence { totalCount = count, minimumGap = gap, events = events.Select(e => new EventsSequence.SuddenEvent { eventValue = e.value, eventId = e.id, parameters = e.p }).ToArray() };
	}

	/// <summary>A bare timer to show events on (its shared graphic's event animation is all they touch).</summary>
	static ABTimerScreen EventsHost()
	{
		// The loop is reset first, then only the objects the events touch are built.
		PlayerLoop.Reset();
		var graphic = new GameObject("Shared").AddComponent<ABGameplaySharedGraphic>();
		graphic.eventAnimation = new GameObject("EventAnimation");
		var stack = new GameObject("Stack").AddComponent<StackPageNavigationManager>();
		stack.SharedGraphic = graphic;
		var timer = new GameObject("Timer").AddComponent<ABTimerScreen>();
		timer.stackManager = stack;
		return timer;
	}

	/// <summary>Each event's time and the view shown for it, in the order the handler gives them.</summary>
	static List<(int time, string view)> Run(IMissionEventsHandler handler, ABTimerScreen host, int window, int opening, EventsSequence sequence)
	{
		// PrepareEvents comes first; then each NextEventTiming is followed by the DisplayEvents of
		// that time. The cap of 50 ends a handler that never runs out of events.
		handler.PrepareEvents(window, opening, sequence);
		var shown = new List<(int, string)>();
		while (handler.HasMoreEvents() && shown.Count < 50)
		{
			int time = handler.NextEventTiming();
			handler.DisplayEvents(time, host);
			// The newest child under the host is taken as the view that DisplayEvents just added.
			shown.Add((time, host.transform.Cast<Transform>().Last().name.Replace("(Clone)", "")));
		}
		return shown;
	}

	[Fact]
	public void RegularGivesTheCountInOrderInsideTheWindow()
	{
		var host = EventsHost();
		// (window, opening, count, minimum gap) of two chapters of the data
		foreach (var (window, opening, count, gap) in new[] { (145, 160, 2, 45), (145, 165, 3, 65) })
			for (int run = 0; run < 100; run++)
			{
				var shown = Run(new EventsHandlerRegular(), host, window, opening, Sequence(count, gap, (30, EventId.SellAmmo, ""), (40, EventId.WetGunpowder, ""), (30, EventId.StrayShot, "1")));
				Assert.Equal(count, shown.Count);
				// Times are seconds left in the chapter, so all must lie between 1 and the
				// opening.
				Assert.All(shown, e => Assert.InRange(e.time, 1, opening));
				// Times fall from one event to the next, by at least the minimum gap each.
				for (int i = 1; i < shown.Count; i++) Assert.True(shown[i - 1].time - shown[i].time >= gap, "events out of order or closer than the minimum gap");
			}
		// Exceptions logged by the handlers would collect in PlayerLoop.Errors.
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void FixedRegularKeepsTheFixedEventsInOrderSpacedByTheMinimumGap()
	{
		var host = EventsHost();
		for (int run = 0; run < 30; run++)
		{
			var shown = Run(new EventsHandlerFixedRegular(), host, 180, 190, Sequence(4, 45, (100, EventId.GreatWave, ""), (0, EventId.StrayShot, "1"), (0, EventId.GreatWind, ""), (100, EventId.WetGunpowder, "")));
			// Opening 190 and gap 45 give 190 - 45 = 145, then 100, 55 and 10.
			Assert.Equal(new[] { 145, 100, 55, 10 }, shown.Select(e => e.time));
			var fixedOnes = shown.Select(e => e.view).Where(v => v == "GreatWave" || v == "WetGunpowder").ToList();
			// The two events with value 100 keep their order in the sequence, and all four views
			// differ.
			Assert.Equal(new[] { "GreatWave", "WetGunpowder" }, fixedOnes);
			Assert.Equal(4, shown.Select(e => e.view).Distinct().Count());
		}
	}

	[Fact]
	public void RegularExclusiveNeverShowsAnEventTypeTwice()
	{
		var host = EventsHost();
		for (int run = 0; run < 100; run++)
		{
			var shown = Run(new EventsHandlerRegularExclusive(), host, 150, 165, Sequence(4, 30, (40, EventId.DeadCalm, ""), (20, EventId.GreatWave, ""), (20, EventId.DrawFromSideDeck, "1"), (20, EventId.WetGunpowder, "")));
			Assert.Equal(4, shown.Count);
			Assert.Equal(4, shown.Select(e => e.view).Distinct().Count());
		}
	}

	static EventsSequence Kraken()
	{
		// Seven kraken events with no minimum gap; each value is the seconds from the chapter's
		// start.
		return Sequence(7, 0, (15, EventId.KrakenNewTentacle, "0"), (40, EventId.KrakenTentacleChange, "0"), (65, EventId.KrakenTentacleChange, "0"), (90, EventId.KrakenFury, "1"),
			(115, EventId.KrakenNewTentacle, "1"), (140, EventId.KrakenTentacleChange, "1"), (165, EventId.KrakenFury, "1"));
	}

	[Fact]
	public void ReleaseTheKrakenUsesEachDirectionOnceAndSpreadsThreePlayers()
	{
		var host = EventsHost();
		for (int run = 0; run < 30; run++)
		{
			var shown = Run(new EventsHandlerReleaseTheKraken(2, 1), host, 180, 195, Kraken());
			// With two players each time is the opening less the value: 195 - 15 = 180, 195 - 40 =
			// 155, and so on.
			Assert.Equal(new[] { 180, 155, 130, 105, 80, 55, 30 }, shown.Select(e => e.time));
			foreach (var kind in new[] { "KrakenNewTentacle", "KrakenTentacleChange" })
			{
				var views = shown.Select(e => e.view).Where(v => v.StartsWith(kind)).ToList();
				// A view's name is its kind followed by a direction; within a kind no direction
				// repeats.
				Assert.All(views, v => Assert.Contains(v.Substring(kind.Length), System.Enum.GetNames(typeof(CardinalDirections))));
				Assert.Equal(views.Count, views.Distinct().Count());
			}
		}
		// three players: event i comes gap x i later (easy 10, medium 8, hard 6)
		foreach (var (difficulty, gap) in new[] { (0, 10), (1, 8), (2, 6) })
		{
			var shown = Run(new EventsHandlerReleaseTheKraken(3, difficulty), host, 180, 195, Kraken());
			// On easy, the third event (value 65, i = 2) comes at 195 - 65 - 20 = 110.
			Assert.Equal(new[] { 15, 40, 65, 90, 115, 140, 165 }.Select((v, i) => 195 - v - gap * i), shown.Select(e => e.time));
		}
	}

	[Fact]
	public void TheSiegeSpacesThreePlayersByTheDifficultysGap()
	{
		var host = EventsHost();
		var sequence = Sequence(3, 0, (60, EventId.WetGunpowder, "0"), (120, EventId.GreatWave, "0"), (180, EventId.Disease, "1"));
		// With two players the time is again the opening less the value: 225 - 60 = 165, 105 and
		// 45.
		Assert.Equal(new[] { 165, 105, 45 }, Run(new EventsHandlerTheSiege(2, 1), host, 210, 225, sequence).Select(e => e.time));
		foreach (var (difficulty, gap) in new[] { (0, 70), (1, 65), (2, 58) })
			Assert.Equal(new[] { 255 - gap, 255 - 2 * gap, 255 - 3 * gap }, Run(new EventsHandlerTheSiege(3, difficulty), host, 240, 255, sequence).Select(e => e.time));
	}

	[Fact]
	public void MissionEndFameCountsTheThresholdsReached()
	{
		PlayerLoop.Reset();
		var screen = new GameObject("End").AddComponent<ABEndMissionScreen>();
		// Difficulty 1 makes the fame bounds at index 1 the ones used.
		screen.MissionData = Resources.Load<MissionData>("ScriptableObjects/_Missions/Mission_0");
		DataLayer.Instance.Difficulty = 1;
		int[] t = screen.MissionData.fameBounds[1].thresholds;
		// Reaching a threshold exactly counts and one point below does not; a score far past the
		// last stays at 2.
		foreach (var (score, fame) in new[] { (0, 0), (t[0] - 1, 0), (t[0], 1), (t[1] - 1, 1), (t[1], 2), (t[1] + 50, 2) })
		{
			screen.ResultScore = score;
			Assert.Equal(fame, screen.CalculateFame());
		}
	}

	[Fact]
	public void VotesGiveFameByTheThresholdsAndTheBonusToTheSideWithMoreVotes()
	{
		PlayerLoop.Reset();
		var votes = new GameObject("Votes").AddComponent<CustomTheKingOfPiratesEndChapter>();
		// Calls the private rule by name on the component; the rule then reads and writes the
		// shared session's King of Pirates fields.
		void Call(string rule) { typeof(CustomTheKingOfPiratesEndChapter).GetMethod(rule, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(votes, null); }
		// fame per side: one for each of 0, 1, 3, 6, 10, 15 that the votes exceed
		foreach (var (count, fame) in new[] { (0, 0), (1, 1), (2, 2), (3, 2), (4, 3), (6, 3), (7, 4), (10, 4), (11, 5), (15, 5), (16, 6), (21, 6) })
		{
			// Example: 4 votes exceed 0, 1 and 3, so 3 fame; 3 votes exceed only 0 and 1, so 2.
			DataLayer.Session.TheKingOfPirates.PlayerFame = DataLayer.Session.TheKingOfPirates.BlackBeardFame = 0;
			DataLayer.Session.TheKingOfPirates.PlayersVotes = DataLayer.Session.TheKingOfPirates.BlackBeardVotes = count;
			Call("CalculatePlayerScore");
			Call("CalculateBlackBeardScore");
			Assert.Equal(fame, DataLayer.Session.TheKingOfPirates.PlayerFame);
			Assert.Equal(fame, DataLayer.Session.TheKingOfPirates.BlackBeardFame);
		}
		// The side with more votes gains 2 fame and the other none; a tie gives nobody a bonus.
		foreach (var (players, blackbeard, playerBonus, blackbeardBonus) in new[] { (5, 3, 2, 0), (3, 5, 0, 2), (4, 4, 0, 0) })
		{
			DataLayer.Session.TheKingOfPirates.PlayerFame = DataLayer.Session.TheKingOfPirates.BlackBeardFame = 0;
			DataLayer.Session.TheKingOfPirates.PlayersVotes = players;
			DataLayer.Session.TheKingOfPirates.BlackBeardVotes = blackbeard;
			Call("CalculateBonusScore");
			Assert.Equal(playerBonus, DataLayer.Session.TheKingOfPirates.PlayerFame);
			Assert.Equal(blackbeardBonus, DataLayer.Session.TheKingOfPirates.BlackBeardFame);
		}
		// Leaves the shared session's fame at zero for the tests that run later.
		DataLayer.Session.TheKingOfPirates.PlayerFame = DataLayer.Session.TheKingOfPirates.BlackBeardFame = 0;
	}
}
