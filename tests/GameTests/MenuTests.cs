/*
 * Checks the game's start-up, main menu, campaign map, options, language switching, performance
 * overlay and mission briefing by tapping named widgets and reading the screen dump. Map seeds the
 * campaign through the same call the game uses when a mission ends, then opens the map. Audio and
 * progress settings are checked both on screen and in PlayerPrefs. CampaignKeptAcrossRuns points
 * PlayerPrefs at a file so that a relaunch reads the saved campaign back. Console output is
 * captured to check the link buttons' logged calls.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Start of the game, main menu, campaign map, options and the mission briefing.</summary>
public class MenuTests
{
	/// <summary>
	/// Unlike an assert, this returns a bool, so callers can assert either way. A line matches only
	/// whole, after trailing whitespace is trimmed.
	/// </summary>
	static bool Shows(string line) { return Play.Screen().Split('\n').Any(l => l.TrimEnd() == line); }

	/// <summary>The menu, with missions won the way the game saves them (mission, difficulty, stars), then the map.</summary>
	static void Map(params int[] won)
	{
		Play.ToMenu();
		// The arguments are read in triples of mission, difficulty and stars; a count that is not
		// a multiple of three would index past the end.
		for (int i = 0; i < won.Length; i += 3) DataLayer.Campaign.CurrentCampaignMissionEnded(won[i], won[i + 1], true, won[i + 2]);
		Play.Tap("StartButton");
		Player.Wait(3);
	}

	[Fact]
	public void SplashThenMenu()
	{
		Play.Launch();
		Player.Wait(6);
		Assert.NotNull(Play.Find<CiurmAppInitialLoading>());
		Assert.Null(Play.Find<ABMainMenuFSM>());
		Player.Wait(1);
		Assert.NotNull(Play.Find<ABMainMenuFSM>());
		Assert.Null(Play.Find<CiurmAppInitialLoading>());
		var scenes = SceneManager.LoadedScenes.Select(s => s.buildIndex).ToList();
		Assert.Contains(1, scenes);
		Assert.DoesNotContain(0, scenes);
		Play.Launch();
		Play.Tap("SkipButton");
		Player.Wait(0.5f);
		Assert.Null(Play.Find<CiurmAppInitialLoading>());
		Assert.True(Shows("text   StartLabel: Play"));
		Play.NoErrors();
	}

	[Fact]
	public void MapShowsCampaign()
	{
		Map(0, 1, 3, 1, 2, 2);
		// The score is each mission's stars plus its difficulty as a bonus, doubled. Mission 0 at
		// difficulty 1 with 3 stars gives 4, and mission 1 at difficulty 2 with 2 stars gives 4,
		// so the total is 8 × 2 = 16, shown as 16% and as a 0.16 star fill.
		Assert.True(Shows("text   ScoreLabel: 16%"));
		Assert.True(Shows("image  ScoreStar fill 0.16"));
		Assert.True(Shows("anim   Title0: discovered=2"));
		Assert.True(Shows("anim   Title1: discovered=1"));
		Assert.True(Shows("anim   Route1: finished=2"));
		Assert.Contains("text   Done1: ", Play.Screen());
		Assert.DoesNotContain("Done2", Play.Screen());
		// The island after the last mission won is selectable, and the ones beyond it are
		// disabled.
		Assert.True(Shows("toggle Island2 off"));
		Assert.True(Shows("toggle Island3 off (disabled)"));
		Play.NoErrors();
	}

	[Fact]
	public void OptionsCreditsAndAudio()
	{
		Play.ToMenu();
		Play.Tap("OptionsButton");
		Assert.True(Shows("image  MusicOn fill 1.00"));
		Play.Tap("MusicButton");
		// Turning music off removes the menu music from the screen dump and saves MusicOn as 0;
		// GetInt's default of 1 means a missing key would fail the check.
		Assert.DoesNotContain("music_menu", Play.Screen());
		Assert.False(Shows("image  MusicOn fill 1.00"));
		Assert.Equal(0, PlayerPrefs.GetInt("MusicOn", 1));
		Play.Tap("SoundButton");
		Assert.Equal(0, PlayerPrefs.GetInt("SoundOn", 1));
		Play.Tap("CreditsButton");
		Assert.Contains("text   CreditsText: ", Play.Screen());
		Play.Tap("CloseCredits");
		Assert.DoesNotContain("CreditsText", Play.Screen());
		Assert.False(Shows("image  SoundOn fill 1.00"));
		Play.Tap("CloseOptions");
		Player.Wait(2);
		Play.Tap("OptionsButton");
		// With sound off, reopening options plays no tap sound. After both are switched back on,
		// the menu music loops again and the next tap plays sfx_tap.
		Assert.DoesNotContain("sfx_tap", Play.Screen());
		Play.Tap("MusicButton");
		Play.Tap("SoundButton");
		Assert.Contains("music_menu (loop)", Play.Screen());
		Play.Tap("CloseOptions");
		Play.Tap("StartButton");
		Assert.Contains("sfx_tap", Play.Screen());
		Player.Wait(3);
		// The map has its own options, which write the same MusicOn setting; BackToMenuButton
		// returns to the menu and is no longer on screen.
		Play.Tap("MapOptionsButton");
		Play.Tap("MusicButton");
		Assert.Equal(0, PlayerPrefs.GetInt("MusicOn", 1));
		Play.Tap("BackToMenuButton");
		Assert.True(Shows("anim   Menu: menu=True"));
		Assert.DoesNotContain("BackToMenuButton", Play.Screen());
		Play.NoErrors();
	}

	[Fact]
	public void ResetProgress()
	{
		Map(0, 0, 2);
		// One mission won at difficulty 0 with 2 stars: (2 + 0) × 2 = 4%.
		Assert.True(Shows("text   ScoreLabel: 4%"));
		Play.Tap("BackButton");
		Play.Tap("OptionsButton");
		Play.Tap("ResetButton");
		Assert.True(Shows("text   PopupTitle: Reset progress?"));
		Play.Tap("CancelButton");
		// Cancelling leaves both the campaign's current mission and the saved record under key
		// "0"; confirming resets both to 0, and the map then offers only the first island.
		Assert.Equal(1, DataLayer.Campaign.CurrentMission());
		Assert.Equal(2, PlayerPrefs.GetInt("0"));
		Play.Tap("ResetButton");
		Play.Tap("ConfirmButton");
		Assert.Equal(0, DataLayer.Campaign.CurrentMission());
		Assert.Equal(0, PlayerPrefs.GetInt("0"));
		Play.Tap("CloseOptions");
		Play.Tap("StartButton");
		Player.Wait(3);
		Assert.True(Shows("text   ScoreLabel: 0%"));
		Assert.True(Shows("toggle Island0 off"));
		Assert.True(Shows("toggle Island1 off (disabled)"));
		Play.NoErrors();
	}

	[Fact]
	public void Links()
	{
		Play.ToMenu();
		// Console output is redirected around the taps because the link and analytics calls are
		// checked through the lines they log. The finally block restores stdout even if a tap
		// assertion throws.
		var log = new StringWriter();
		var stdout = Console.Out;
		Console.SetOut(log);
		try { Play.Tap("PrivacyButton"); Play.Tap("CrossPromoButton"); Play.Tap("NewsButton"); }
		finally { Console.SetOut(stdout); }
		Assert.Contains("[OpenURL] http://publisher.example/privacy-policy-ciurmapp/", log.ToString());
		Assert.Contains("[Analytics] Click crosspromo", log.ToString());
		Assert.Contains("[OpenURL] http://www.publisher.example", log.ToString());
		Assert.Contains("[OpenURL] https://campaign.example/news", log.ToString());
		Play.NoErrors();
	}

	[Fact]
	public void Language()
	{
		Play.ToMenu();
		Play.Tap("OptionsButton");
		Play.Tap("LanguageButton");
		// Expected label texts come from the second language list of the localization map, looked
		// up by each label's key position. The count check keeps the loop from passing on only a
		// few labels, and labels whose keys are not in the map are skipped.
		var map = Resources.Load<LocalizationMap>("ScriptableObjects/LocalizationMap");
		var labels = UnityEngine.Object.FindObjectsOfType(typeof(LocalizedTextMeshUI)).Cast<LocalizedTextMeshUI>().ToList();
		Assert.True(labels.Count > 20);
		foreach (var label in labels.Where(l => map.keys.Contains(l.localizationKey)))
			Assert.Equal(map.values[1].list[map.keys.IndexOf(label.localizationKey)], label.text);
		Assert.True(Shows("text   StartLabel: Gioca"));
		Assert.True(Shows("text   MusicLabel: Musica"));
		// a closed popup's labels are no longer updated
		var credits = labels.First(l => l.localizationKey == "MENU_CREDITS");
		Play.Tap("CloseOptions");
		Player.Wait(1);
		Play.Tap("LanguageButton");
		Assert.True(Shows("text   StartLabel: Play"));
		Assert.Equal("Riconoscimenti", credits.text);
		Play.NoErrors();
	}

	[Fact]
	public void CampaignKeptAcrossRuns()
	{
		// PlayerPrefs is pointed at a fresh file, so the relaunch in ToMenu reads back the mission
		// won and the music setting. Stars 3 at difficulty 2 give (3 + 2) × 2 = 10%.
		var file = Path.Combine(Path.GetTempPath(), "menu_j19_prefs.json");
		File.Delete(file);
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", file);
		try
		{
			Play.ToMenu();
			DataLayer.Campaign.CurrentCampaignMissionEnded(0, 2, true, 3);
			Play.Tap("OptionsButton");
			Play.Tap("MusicButton");
			Play.ToMenu();
			Assert.DoesNotContain("music_menu", Play.Screen());
			Play.Tap("StartButton");
			Player.Wait(3);
			Assert.True(Shows("text   ScoreLabel: 10%"));
			Assert.Contains("text   Done0: ", Play.Screen());
			Assert.True(Shows("toggle Island1 off"));
			Assert.True(Shows("toggle Island2 off (disabled)"));
			Play.NoErrors();
		}
		finally
		{
			// Clearing the variable and reloading returns PlayerPrefs to an empty in-memory state,
			// so later tests do not see this run's campaign.
			Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", null);
			PlayerPrefs.Reload();
			File.Delete(file);
		}
	}

	[Fact]
	public void PerformanceOverlay()
	{
		Play.ToMenu();
		Assert.NotNull(Play.Find<OptimizationAndConsumption>());
		// The quality level is read first because the expectation is relative to it. One TextureUp
		// raises it by one, capped at 5, and one TextureDown lowers it by one and sets
		// masterTextureLimit to 1. Each Up tap takes the time scale to 2 and the frame rate to 35.
		int quality = QualitySettings.Level;
		Play.Tap("TimescaleUp");
		Play.Tap("TargetFrameUp");
		Play.Tap("ResolutionUp");
		Play.Tap("TextureUp");
		Assert.True(Shows("text   TimeScale: 2"));
		Assert.True(Shows("text   FrameRate: 35"));
		Assert.True(Shows("text   Resolution: 2560 / 1440"));
		Assert.Equal(2f, Time.timeScale);
		Assert.Equal(35, Application.targetFrameRate);
		Assert.Equal(Math.Min(5, quality + 1), QualitySettings.Level);
		Play.Tap("TextureDown");
		Assert.Equal((Math.Min(5, quality + 1) - 1, 1), (QualitySettings.Level, QualitySettings.masterTextureLimit));
		Play.Tap("TimescaleDown");
		Assert.Equal(1f, Time.timeScale);
		// scene 0's root loaded again: the overlay kept from the first stays the only one
		Player.Open("Scenes/PerformanceOverlay");
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(OptimizationAndConsumption)));
		Play.NoErrors();
	}

	[Fact]
	public void TouchWidgets()
	{
		// before the map was opened, an island's RaycastMask reads its placeholder sprite
		Play.ToMenu();
		Assert.True(Player.Tap("Island0"));
		Play.NoErrors();
		// With missions 0 and 1 reachable, tapping the disabled Island5 opens no briefing.
		// OutsideBrief closes an open briefing, and selecting another island turns the previous
		// one's toggle off.
		Map(0, 1, 1);
		Play.Tap("Island5");
		Assert.True(Shows("toggle Island5 off (disabled)"));
		Assert.Null(Play.Find<MissionBriefingPopup>());
		Play.Tap("Island0");
		Assert.NotNull(Play.Find<MissionBriefingPopup>());
		Play.Tap("OutsideBrief");
		Play.Tap("Island1");
		Assert.True(Shows("toggle Island1 on"));
		Assert.True(Shows("toggle Island0 off"));
		Play.Tap("OutsideBrief");
		Play.Tap("BackButton");
		Play.Tap("OptionsButton");
		Play.Tap("CreditsButton");
		// Tapping the credits text closes the credits and leaves no DeferredPopupClosureOverlay
		// behind.
		Play.Tap("CreditsText");
		Assert.Null(Play.Find<DeferredPopupClosureOverlay>());
		Assert.True(Shows("button CreditsButton"));
		Play.NoErrors();
	}

	/// <summary>
	/// Builds the expected duration line from the briefing data, with the seconds split into
	/// zero-padded minutes and seconds; for example, 150 s becomes "02:30".
	/// </summary>
	static string Duration(MissionBriefingData brief, int difficulty, int players)
	{
		int s = brief.GetDuration(difficulty, players);
		return "text   Duration: " + string.Format(LocalizationManager.LocalizedString("MSN_DURATION_ESTIMATE"), string.Format("{0:D2}:{1:D2}", s / 60, s % 60));
	}

	[Fact]
	public void MissionBriefing()
	{
		// Mission 0 is won at difficulty 1 with 3 stars, so the default briefing (difficulty 1,
		// two players) shows a full third star and no NoRecord line. Switching to Easy, which has
		// no record, shows NoRecord.
		Map(0, 1, 3);
		var brief = Resources.Load<MissionBriefingData>("ScriptableObjects/_Missions/brief_0");
		Play.Tap("Island0");
		Assert.True(Shows("text   BriefTitle: " + LocalizationManager.LocalizedString(brief.title)));
		Assert.True(Shows("text   BriefIndex: Mission 1"));
		Assert.True(Shows("text   Rounds: " + brief.roundsNum + " rounds"));
		Assert.True(Shows(Duration(brief, 1, 2)));
		Assert.True(Shows("image  Star3 fill 1.00"));
		Assert.DoesNotContain("NoRecord", Play.Screen());
		Play.Tap("Players3");
		Assert.True(Shows(Duration(brief, 1, 3)));
		Play.Tap("Easy");
		Assert.True(Shows(Duration(brief, 0, 3)));
		Assert.Contains("text   NoRecord: ", Play.Screen());
		Play.Tap("Hard");
		Play.Tap("Players2");
		Assert.True(Shows(Duration(brief, 2, 2)));
		// The difficulty and player count chosen in the briefing are written to DataLayer.Instance
		// and carry over to the next island's briefing (Hard stays on).
		Assert.Equal(2, DataLayer.Instance.Difficulty);
		Assert.Equal(2, DataLayer.Instance.PlayerCount);
		Play.Tap("OutsideBrief");
		Assert.Null(Play.Find<MissionBriefingPopup>());
		brief = Resources.Load<MissionBriefingData>("ScriptableObjects/_Missions/brief_1");
		Play.Tap("Island1");
		Assert.True(Shows("text   BriefTitle: " + LocalizationManager.LocalizedString(brief.title)));
		Assert.True(Shows("text   BriefIndex: Mission 2"));
		Assert.True(Shows("toggle Hard on"));
		Assert.True(Shows(Duration(brief, 2, 2)));
		Play.Tap("StartBrief");
		// Starting the briefing sets the session's mission before the scene changes; after the
		// wait, only scene 2 is loaded.
		Assert.Equal(1, DataLayer.Session.CurrentMissionId);
		Player.Wait(2.5f);
		Assert.Equal(new[] { 2 }, SceneManager.LoadedScenes.Select(s => s.buildIndex));
		Assert.NotNull(Play.Find<ABGameplayFSM>());
		Play.NoErrors();
	}
}
