using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

/// <summary>
/// Prototype version of the actual timer screen - discern timing between starting and finished.
/// </summary>
public class Prototype_TimerScreen : BasicUIScreen
{
	private struct ChapterDifficultyData
	{
		public int difficulty;
		public int chapterDuration; // duration if of the objective chapter, changes per difficulty
		public int gap; //percentage of time
	}

	private struct SuddenEventOccurrence
	{
		public int occurrenceTime; // absolute time in seconds during the objective the event will occur, measured from ready to fire time.
		public ChapterEventsData.SuddenEvent eventReference; // reference the original event
	}

	private enum TimerState
	{
		ready,
		starting,
		counting,
		paused,
		expired
	}
	
	public Text missionTitle; //Title of mission current chapter belongs to
	public Text chapterTitle; // Title of current chapter
	public Text missionObjectivesRecap; // Text recap of current chapter objectives
	public Text missionSpecialRules; // Text of special rules
	public Text timerText; // the text where the time is shown.
	public Button missionCompleted; // button to tell the game that the mission is completed.
	public RectTransform pausedBackground; // background rect that appears while paused.

	public LazySection nextChapterScreen; //screen to be shown when timer expires
	public ChapterData chapterData;

	private ChapterDifficultyData chapterDifficultyData;

	private TimerState tState = TimerState.ready;
	private TimerState prePauseTimerState;
	private float countdown = -1f;
	private float remainingRoundTime;

	private DateTime startPauseTime;

	private SuddenEventOccurrence[] suddenEventsTiming;
	private int nextSuddenEvent;

	private SuddenEventBasicScreen suddenEventScreen;

	public bool IsLastChapter { get; set; }
	
	public override void InitializeSection(params GameObject[] initializationData) {
		tState = TimerState.ready;
		countdown = -1f;
		missionCompleted.interactable = false;
		timerText.text = "3";
	}

	private void calculateSuddenEvents()
	{
		if (chapterData.eventsData != null)
		{
			nextSuddenEvent = 0;
			ChapterEventsData eventData = chapterData.eventsData;
			
			// fixedOccurrence branch
			if (chapterData.eventsData.fixedOccurence)
			{
				calculateFixedSuddenEvents();
				return;
			}
			
			//if not fixedOccurrence we use objects from now
			System.Random r = new System.Random();
			suddenEventsTiming = new SuddenEventOccurrence[eventData.totalCount + eventData.countDifficultyModifier[chapterDifficultyData.difficulty]];

			//ensure things won't break for only one event occurrence.
			int minGap = (suddenEventsTiming.Length > 1) ? eventData.minimumGap : 0;

			int occurrenceDelta = chapterDifficultyData.gap / (suddenEventsTiming.Length + 1);

			Debug.Log("chapterDifficultyData.gap " + chapterDifficultyData.gap);
			Debug.Log("occurrenceDelta " + occurrenceDelta);
			//calculate probality thresholds
			
			int[] eventProbabilityThresholds = new int[eventData.suddenEvents.Length];
			eventProbabilityThresholds[0] = eventData.suddenEvents[0].probability;

			for (int i = 1; i < eventProbabilityThresholds.Length; i++)
			{
				eventProbabilityThresholds[i] = eventProbabilityThresholds[i - 1] + eventData.suddenEvents[i].probability;
			}
			
			for (int i = 0; i < suddenEventsTiming.Length; i++)
			{
				suddenEventsTiming[i] =  new SuddenEventOccurrence();

				int eventWindow = occurrenceDelta * 2 - minGap; //we need to allocate the gaps before and after the event. since we are using 5% gaps, our window to randomize is the total gap (30%) minus 10% for each side.

				int optimalPoint = i * occurrenceDelta + eventWindow / 2; // now we have a point where, hypotetically, an event is expected to happen. - we add offset to the window (which index is zero) to be between 10 and 40 instead of 0 and 30.

				// Now we know the optimal point where an event shoud ocurr but we need to randomize it a little.
				// But is the randomization gonna overlap the last event? If so, we need to reevaluate where the event is gonna occur

				if (i != 0)
					optimalPoint = Mathf.Max(suddenEventsTiming[i - 1].occurrenceTime + minGap + eventWindow / 2, optimalPoint); // this piece of code is to ensure that there is no overlap at all times between occurrences.

				int overlap = 0;

				if (i != 0 && suddenEventsTiming[i - 1].occurrenceTime > optimalPoint - eventWindow / 2) // verify if there is an overlap!!! (aka: the random function overlaped)
				{
					overlap = suddenEventsTiming[i - 1].occurrenceTime - (i * occurrenceDelta + minGap); // calculate the difference between the optimal occurance and the overlaped one
					eventWindow = eventWindow - (overlap + minGap); // reevaluate the window so it doesn't go behind the last random value.
				}


				Debug.Log("optimalPoint " + optimalPoint);
				Debug.Log("eventWindow " + eventWindow);
				Debug.Log("overlap " + overlap);

				//there is still a window to occurrence offset - taking out hald of the window the code adds the random window. Easier to understand this way.
				int timing = r.Next(eventWindow) - ((eventWindow / 2) - overlap);
				Debug.Log("timing " + timing);

				suddenEventsTiming[i].occurrenceTime = optimalPoint + timing;

				//now we must choose an event
				int rand = r.Next(101);
				for (int j = 0; j < eventProbabilityThresholds.Length; j++)
				{
					if (rand <= eventProbabilityThresholds[j])
					{
						suddenEventsTiming[i].eventReference = eventData.suddenEvents[j];
						break;
					}
				}

			}

			for (int i = 0; i < suddenEventsTiming.Length; i++)
			{
				suddenEventsTiming[i].occurrenceTime = chapterDifficultyData.chapterDuration - chapterData.timeRange.start - suddenEventsTiming[i].occurrenceTime;
				Debug.Log(string.Format("Sudden event {0}({1}) will occur at {2}",
				                        suddenEventsTiming[i].eventReference.relatedPrefabName,
				                        suddenEventsTiming[i].eventReference.parameters,
				                        suddenEventsTiming[i].occurrenceTime));
			}
		}
		else {
			Debug.Log("There is no sudden event data");
		}
	}

	private void calculateFixedSuddenEvents()
	{
		ChapterEventsData eventData = chapterData.eventsData;
		suddenEventsTiming = new SuddenEventOccurrence[Mathf.Min(chapterDifficultyData.gap / eventData.minimumGap, eventData.suddenEvents.Length)];

		//the logic here is to make an array with all events that have probability of 100% at the top (starting from 0 index) and after that randomize all other events that have probability <100.
		System.Collections.Generic.List<ChapterEventsData.SuddenEvent> priorityEvents = new System.Collections.Generic.List<ChapterEventsData.SuddenEvent>();
		System.Random randomizer = new System.Random();

		int i, leastIndex = -1;
		for (i = 0; i < suddenEventsTiming.Length; i++)
		{
			if (eventData.suddenEvents[i].probability == 100)
			{
				priorityEvents.Add(eventData.suddenEvents[i]);
				leastIndex = i;
			}
			else
			{
				int position = randomizer.Next(leastIndex, i) + 1;
				priorityEvents.Insert(position, eventData.suddenEvents[i]);
			}
		}

		//time to take care of the fixed occurances.
		int occurrenceTime = 0;
		for (i = 0; i < suddenEventsTiming.Length; i++)
		{
			suddenEventsTiming[i] = new SuddenEventOccurrence();
			occurrenceTime += eventData.minimumGap;

			suddenEventsTiming[i].occurrenceTime = occurrenceTime;
			suddenEventsTiming[i].eventReference = priorityEvents[i];			
		}

		//tune the times according to the end of the mission
		for (i = 0; i < suddenEventsTiming.Length; i++)
		{
			suddenEventsTiming[i].occurrenceTime = chapterDifficultyData.chapterDuration - chapterData.timeRange.start - suddenEventsTiming[i].occurrenceTime;
			Debug.Log(string.Format("Sudden event {0}({1}) will occur in {2}' (at {3} til end)",
			                        suddenEventsTiming[i].eventReference.relatedPrefabName,
			                        suddenEventsTiming[i].eventReference.parameters,
			                        chapterDifficultyData.chapterDuration - suddenEventsTiming[i].occurrenceTime,
			                        suddenEventsTiming[i].occurrenceTime));
		}
	}

	private void calculateRepeatedSuddenEvents()
	{
		ChapterEventsData eventData = chapterData.eventsData;

		suddenEventsTiming = new SuddenEventOccurrence[chapterDifficultyData.gap / eventData.minimumGap];

		// calculate probability thresholds
		
		int[] eventProbabilityThresholds = new int[eventData.suddenEvents.Length];
		eventProbabilityThresholds[0] = eventData.suddenEvents[0].probability;
		
		for (int c = 1; c < eventProbabilityThresholds.Length; c++)
		{
			eventProbabilityThresholds[c] = eventProbabilityThresholds[c - 1] + eventData.suddenEvents[c].probability;
		}
		
		//now distribute the events - we are not care about overlap yet. any ol' gap is OK.
		System.Random r = new System.Random();
		int occurrenceTime = 0;
		int i;
		for (i = 0; i < suddenEventsTiming.Length; i++)
		{
			suddenEventsTiming[i] =  new SuddenEventOccurrence();
			occurrenceTime += eventData.minimumGap;

			suddenEventsTiming[i].occurrenceTime = occurrenceTime;

			//now we must choose an event
			int rand = r.Next(101);
			for (int j = 0; j < eventProbabilityThresholds.Length; j++)
			{
				if (rand <= eventProbabilityThresholds[j])
				{
					suddenEventsTiming[i].eventReference = eventData.suddenEvents[j];
					break;
				}
			}			
		}
		
		for (i = 0; i < suddenEventsTiming.Length; i++)
		{
			suddenEventsTiming[i].occurrenceTime = chapterDifficultyData.chapterDuration - chapterData.timeRange.start - suddenEventsTiming[i].occurrenceTime;
			Debug.Log(string.Format("Sudden event {0}({1}) will occur at {2}",
			                        suddenEventsTiming[i].eventReference.relatedPrefabName,
			                        suddenEventsTiming[i].eventReference.parameters,
			                        suddenEventsTiming[i].occurrenceTime));
		}
	}

	public override void OnIsShown()
	{
		chapterDifficultyData = new ChapterDifficultyData
		{
			difficulty = DataLayer.Instance.Difficulty,
			chapterDuration = chapterData.chapterDuration[DataLayer.Instance.Difficulty],
			gap = chapterData.eventsData != null ? chapterData.Gap(DataLayer.Instance.Difficulty) : 0
		};

		if (chapterData.durationModifier != null)
		{
			int playerCount = DataLayer.Instance.PlayerCount;
			foreach (IntTuple t in chapterData.durationModifier)
			{
				if (t.key == playerCount)
				{
					chapterDifficultyData.chapterDuration += t.val;
					break;
				}
			}
		}

		calculateSuddenEvents();

		missionCompleted.interactable = false;
		tState = TimerState.starting;
		countdown = 3f;
		timerText.text = "3";

		StartCoroutine(executeCountdown(3f));
	}

	private IEnumerator executeCountdown(float count)
	{
		Debug.Log("StartWave COUNTDOWN");

		remainingRoundTime = count;
		int lastSignal = 3;

		while (remainingRoundTime > 0) 
		{
			int isNotPaused = Convert.ToInt32(tState != TimerState.paused);
			remainingRoundTime -= (Time.deltaTime * isNotPaused);

			if ( (int)remainingRoundTime != lastSignal) 
			{
				lastSignal = (int)remainingRoundTime;

				if (lastSignal >= 0)
				{
					countdownUpdated(lastSignal);
				}
			}
			yield return null;
		}
		
		countdownDone();
	}

	private void countdownUpdated(int count)
	{
		if (tState == TimerState.starting)
		{
			timerText.text = string.Empty + (count + 1);
		}
		else if (tState == TimerState.counting)
		{
			int min = count / 60;
			timerText.text = string.Format("{0:D2}:{1:D2}", min, count - (min * 60) ); 
			if (suddenEventsTiming != null && nextSuddenEvent < suddenEventsTiming.Length && count <= suddenEventsTiming[nextSuddenEvent].occurrenceTime)
			{
				showSuddenEvent(suddenEventsTiming[nextSuddenEvent]);
				nextSuddenEvent++;
			}
		}
	}

	private void showSuddenEvent(SuddenEventOccurrence occurrence)
	{
		//just add a prefab with the specified name from Resources folder to the current screen.
		suddenEventScreen = Instantiate(Resources.Load<SuddenEventBasicScreen>("SuddenEvents/" + occurrence.eventReference.relatedPrefabName));
		RectTransform rt = suddenEventScreen.transform as RectTransform;
		rt.SetParent(this.transform);
		rt.localScale = Vector3.one;
		rt.localPosition = Vector3.zero;
		rt.sizeDelta = Vector2.zero;
	}

	public void CloseSuddenEventScrren()
	{
		if (suddenEventScreen != null)
		{
			Destroy(suddenEventScreen.gameObject);
			suddenEventScreen = null;
		}
	}

	private void countdownDone()
	{
		if (tState == TimerState.starting)
		{
			//ready to start counting
			missionCompleted.interactable = true;
			tState = TimerState.counting;
			
			StartCoroutine(executeCountdown(chapterDifficultyData.chapterDuration));
		}
		else if (tState == TimerState.counting)
		{
			//chapter has completed
			tState = TimerState.expired;
			
			timerText.text = string.Empty; //blank it out
			missionCompleted.gameObject.SetActive(false);

			if (nextChapterScreen != null)
			{
				stackManager.InstantiateAndPushPage(nextChapterScreen);
			}				
		}
	}

	public void Pause()
	{
		if (tState != TimerState.paused) 
		{
			prePauseTimerState = tState;
			tState = TimerState.paused;
			if (pausedBackground != null)
				pausedBackground.gameObject.SetActive(true);
		}
		else 
		{
			tState = prePauseTimerState;
			if (pausedBackground != null)
				pausedBackground.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// This method is called just before the screen is completed removed from the UI
	/// and will be garbage collected. Override this method to perform any last-minute
	/// operations or cleanup.
	/// </summary>
	public override void OnWillDisappear(LazySection next)
	{
		if (next.GetType() == typeof(MissionScreen) && IsLastChapter)
		{
		}
	}

	public void DEV_completeCountdown()
	{
		StopAllCoroutines();
		countdownUpdated(0);
		countdownDone();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if(tState == TimerState.paused || tState == TimerState.starting)
			return;
		
		if(pauseStatus)
		{
			startPauseTime = System.DateTime.Now;
		}
		else
		{
			TimeSpan timePaused = System.DateTime.Now - startPauseTime; 
			remainingRoundTime -= (float)timePaused.TotalSeconds;
		}
		
	}

	//calling this because it seems to good to be true that we would have the exact number of events necessary to do the same amount of mission restarts.
	public void OnMissionFailed()
	{
		PushNextScreen(); // event if we are scroing the mission back in the stack we can go forward with the flow and end the game.
	}
}
