/*
 * Checks campaign scoring and saving, chapter timing, required card lists, briefing durations,
 * toggle and stepper widgets, and localization fallback by calling the data and widget classes
 * directly, without the menus. Campaign builds a fresh campaign from reloaded PlayerPrefs and
 * writes records straight into it. Record indexes work out as mission × 3 + difficulty. The widget
 * test creates its GameObjects in code and waits briefly so they are set up before use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the jobs rest on that need no view: campaign, chapters, cards, briefings, widgets, localization.</summary>
public class RulesTests
{
	static ABCampaign Campaign(params (int index, int score)[] records)
	{
		PlayerPrefs.Reload();
		DataLayer.goToEnding = false;
		DataLayer.Campaign.NewCampaign();
		// Writing records directly skips UpdateScore, so neither PlayerPrefs nor goToEnding is
		// touched while seeding.
		foreach (var (index, score) in records) DataLayer.Campaign.currentCampaign.records[index] = score;
		return DataLayer.Campaign.currentCampaign;
	}

	[Fact]
	public void TotalScoreTakesEachMissionsBestDifficultyWithItsBonus()
	{
		// mission 0: easy 3 (3) vs hard 2 (2 + bonus 2 = 4); mission 1: medium 1 (1 + 1); doubled
		Campaign((0, 3), (2, 2), (4, 1)).ComputeTotalScore();
		// The best per mission is max(3, 4) = 4 for mission 0 and 2 for mission 1; doubled, that
		// is 12.
		Assert.Equal((4 + 2) * 2, DataLayer.Campaign.TotalScore);
	}

	[Fact]
	public void UpdateScoreKeepsOnlyABetterScoreAndTheLastMissionsFirstWinSetsTheEnding()
	{
		var campaign = Campaign();
		// UpdateScore(mission, difficulty, stars) returns true only when the stars beat the stored
		// record. Mission 1 at difficulty 2 goes to record 5 and to PlayerPrefs key "5"; the lower
		// second score changes nothing.
		Assert.True(campaign.UpdateScore(1, 2, 2));
		Assert.False(campaign.UpdateScore(1, 2, 1));
		Assert.Equal(2, campaign.records[5]);
		Assert.Equal(2, PlayerPrefs.GetInt("5"));
		Assert.False(DataLayer.goToEnding);
		// Only the first win of the last mission sets goToEnding; a later, better win of it leaves
		// the flag unset.
		campaign.UpdateScore(9, 0, 1);
		Assert.True(DataLayer.goToEnding);
		DataLayer.goToEnding = false;
		campaign.UpdateScore(9, 1, 3);
		Assert.False(DataLayer.goToEnding);
	}

	[Fact]
	public void ASavedCampaignLoadsBackAndOnlyACompletedCurrentMissionUnlocksTheNext()
	{
		Campaign();
		// A failed mission leaves the current mission at 0. Winning the current mission unlocks
		// the next one, while winning mission 3, which is not current, does not move it.
		Assert.False(DataLayer.Campaign.CurrentCampaignMissionEnded(0, 1, false, 0));
		Assert.Equal(0, DataLayer.Campaign.CurrentMission());
		Assert.True(DataLayer.Campaign.CurrentCampaignMissionEnded(0, 1, true, 2));
		Assert.Equal(1, DataLayer.Campaign.CurrentMission());
		DataLayer.Campaign.CurrentCampaignMissionEnded(3, 1, true, 1);
		Assert.Equal(1, DataLayer.Campaign.CurrentMission());

		// Dropping the in-memory campaign forces LoadCampaign to rebuild it from what the earlier
		// calls saved.
		DataLayer.Campaign.currentCampaign = null;
		Assert.True(DataLayer.Campaign.LoadCampaign());
		Assert.Equal(1, DataLayer.Campaign.currentCampaign.currentMission);
		Assert.Equal(2, DataLayer.Campaign.currentCampaign.records[1]);
	}

	[Fact]
	public void ChapterDurationTakesThePlayerCountModifierAndTheGapLeavesTheQuietEnds()
	{
		var chapter = new Chapter
		{
			chapterDuration = 200,
			durationPlayerCountModifier = new List<IntTuple> { new IntTuple { key = 3, val = 30 } },
			eventsTimeRange = new EventsTimeRange { start = 10, end = 20 }
		};
		// The modifier applies only to its own player count: 200 + 30 = 230 for three players and
		// 200 otherwise. Gap is the modified duration minus both quiet ends: 230 − 10 − 20 = 200.
		// With no modifier list, the base duration is used.
		Assert.Equal(200, chapter.GetModifiedDuration(2));
		Assert.Equal(230, chapter.GetModifiedDuration(3));
		Assert.Equal(200, chapter.Gap(3));
		chapter.durationPlayerCountModifier = null;
		Assert.Equal(200, chapter.GetModifiedDuration(3));
	}

	[Fact]
	public void RequiredCardsMergePassagesAndPirateShipsIntoTheirGroups()
	{
		var mission = new MissionData();
		CardConfiguration Card(CardsDeckEnum id) { return new CardConfiguration { cardId = id, quantity = 1 }; }
		mission.chapters = new[] { new ChapterList(new Chapter
		{
			cards = new[] { Card(CardsDeckEnum.Fog), Card(CardsDeckEnum.PirateShip2), Card(CardsDeckEnum.PirateShip5), Card(CardsDeckEnum.Token_Loot) },
			surroundings = new[] { new CardinalConfiguration { cardId = CardsDeckEnum.PassagesFromRound1 }, new CardinalConfiguration { cardId = CardsDeckEnum.Fog } }
		}) };
		mission.additionalProps = new[] { Card(CardsDeckEnum.Upgrade_Berta) };

		// The flat list follows the order of chapter cards, then surroundings, then additional
		// props, and Fog appears only once although it is in both chapter lists. Grouping replaces
		// both pirate ships with one Group_PirateShips and the passage card with Group_Passages. A
		// chapter index past the end gives an empty list.
		Assert.Equal(new[] { CardsDeckEnum.Fog, CardsDeckEnum.PirateShip2, CardsDeckEnum.PirateShip5, CardsDeckEnum.Token_Loot, CardsDeckEnum.PassagesFromRound1, CardsDeckEnum.Upgrade_Berta },
			mission.GetFullRequiredCardList(0, false));
		Assert.Equal(new[] { CardsDeckEnum.Fog, CardsDeckEnum.Group_PirateShips, CardsDeckEnum.Token_Loot, CardsDeckEnum.Group_Passages, CardsDeckEnum.Upgrade_Berta },
			mission.GetFullRequiredCardList(0, true));
		Assert.Empty(mission.GetFullRequiredCardList(1, true));
	}

	[Fact]
	public void BriefingDurationFallsBackToTheFirstPlayerCountAndIsZeroWithoutData()
	{
		var brief = new MissionBriefingData();
		// Without durations the result is 0. A player count not listed falls back to the first
		// entry (4 players give 300), and a difficulty past the array gives 0.
		Assert.Equal(0, brief.GetDuration(0, 2));
		brief.durations = new[] { new MissionBriefingData.Difficulty { durations = new List<IntTuple> { new IntTuple { key = 2, val = 300 }, new IntTuple { key = 3, val = 360 } } } };
		Assert.Equal(360, brief.GetDuration(0, 3));
		Assert.Equal(300, brief.GetDuration(0, 4));
		Assert.Equal(0, brief.GetDuration(1, 2));
	}

	[Fact]
	public void ToggleGroupKeepsOneToggleOnAndTheStepperStaysInsideItsBounds()
	{
		PlayerLoop.Reset();
		var group = new GameObject("Group").AddComponent<SCGenericToggleGroup>();
		var first = new GameObject("First").AddComponent<SCToggle>();
		var second = new GameObject("Second").AddComponent<SCToggle>();
		first.group = group;
		second.group = group;
		// Turning the second toggle on turns the first off, and turning the group's only active
		// toggle off is refused.
		first.IsOn = true;
		second.IsOn = true;
		Assert.False(first.IsOn);
		second.IsOn = false;
		Assert.True(second.IsOn);

		var slot = new GameObject("Slot").AddComponent<InputSlot>();
		slot.inputValueLabel = slot.gameObject.AddComponent<Text>();
		slot.increaseValueButton = new GameObject("Up").AddComponent<Button>();
		slot.decreaseValueButton = new GameObject("Down").AddComponent<Button>();
		slot.inputBounds = new InputSlot.InputBounds { min = 0, max = 10 };
		slot.inputStep = 3;
		slot.inputDefault = 6;
		// The wait gives the new components a frame before use. From 6 with step 3 and bounds
		// 0–10, two increases reach 9, because 12 would exceed the maximum, and the increase
		// button is disabled. Decreases go 6, 3, 0 and then stay at 0, with the decrease button
		// disabled.
		Player.Wait(0.1f);
		slot.IncreaseValue();
		slot.IncreaseValue();
		Assert.Equal(9, slot.InputValue);
		Assert.False(slot.increaseValueButton.interactable);
		slot.DecreaseValue();
		slot.DecreaseValue();
		slot.DecreaseValue();
		slot.DecreaseValue();
		Assert.Equal(0, slot.InputValue);
		Assert.False(slot.decreaseValueButton.interactable);
	}

	[Fact]
	public void LocalizationFallsBackToTheFirstLanguage()
	{
		var map = Resources.Load<LocalizationMap>("ScriptableObjects/LocalizationMap");
		// A language with no values of its own (Czech) returns the first language's list, while
		// Italian has its own.
		Assert.Equal(map.LanguageValuesList("English"), map.LanguageValuesList("Czech"));
		Assert.NotEqual(map.LanguageValuesList("English"), map.LanguageValuesList("Italian"));
	}
}
