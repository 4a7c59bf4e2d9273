/*
 * Runs one mission chapter's timed play phase. PopulateUI picks the chapter for the current
 * difficulty and fills the labels and hourglass; OnIsShown builds the chapter's duration and gap
 * data, picks an events handler, and starts a three-second countdown. When it ends, countdownDone
 * moves the state from starting to counting and reuses executeCountdown over the chapter duration.
 * Each whole-second tick updates the text or hourglass, fires audio cues and asks the events
 * handler to show events. At expiry it advances with a positive result, waiting for any open event
 * screen to close first. Pause freezes the shared remainingRoundTime by zeroing its per-frame
 * decrement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class ABTimerScreen : ABMissionScreen
{
    public TextMeshProUGUI missionTitleLabel;
    public TextMeshProUGUI chapterRecapLabel;
    public TextMeshProUGUI missionObjectivesRecapLabel;
    public TextMeshProUGUI timerTextLabel;
    public Button missionFailedButton;
    public RectTransform pausedBackground;

    public RectTransform finalWarningPanel;
    public Animator finalWarningAnimator;

    /// <summary>
    /// The state is ready after PopulateUI, starting during the opening countdown, counting during
    /// the chapter countdown, paused while Pause is toggled on, and expired once the chapter
    /// countdown reaches zero.
    /// </summary>
    public enum TimerState { ready, starting, counting, paused, expired }

    private TimerState tState;

    /// <summary>
    /// Holds the state to restore when Pause is called a second time, so a pause during the opening
    /// countdown resumes as starting, not counting.
    /// </summary>
    private TimerState prePauseTimerState;

    private float countdown;

    /// <summary>
    /// Seconds left in whichever countdown coroutine is running. The coroutine decrements it each
    /// frame; DEV_10SecsToNextEvent overwrites it to skip ahead, and the kraken popup reads it for
    /// analytics.
    /// </summary>
    private float remainingRoundTime;

    private DateTime startPauseTime;

    /// <summary>
    /// Event times are stored as seconds remaining on the chapter clock after the last conversion
    /// step, so they can be compared with the countdown value directly.
    /// </summary>
    private SuddenEventOccurrence[] suddenEventsTiming;
    private int nextSuddenEvent;
    private SuddenEventBasicScreen suddenEventScreen;

    /// <summary>
    /// Chosen in PopulateUI and read in OnIsShown, so PopulateUI must have run before the screen is
    /// shown.
    /// </summary>
    private Chapter chapter;

    /// <summary>
    /// chapterDuration is the length in seconds of the counting phase and also the divisor for the
    /// hourglass fill. gap is the span that events are spread over.
    /// </summary>
    private ChapterDifficultyData chapterDifficultyData;

    public string MissionTitle
    {
        set
        {
            // Only the title is localized here; ChapterRecap and ObjectivesRecap write their value
            // as given.
            if (missionTitleLabel != null)
            {
                missionTitleLabel.text = LocalizationManager.LocalizedString(value);
            }
        }
    }
    
    public string ChapterRecap
    {
        set
        {
            if (chapterRecapLabel != null)
            {
                chapterRecapLabel.text = value;
            }
        }
    }
    
    public string ObjectivesRecap
    {
        get
        {
            if (missionObjectivesRecapLabel != null)
            {
                return missionObjectivesRecapLabel.text;
            }
            else
            {
                return null;
            }
        }
        set
        {
            if (missionObjectivesRecapLabel != null)
            {
                missionObjectivesRecapLabel.text = value;
            }
        }
    }

    public string TimerValue
    {
        set
        {
            if (timerTextLabel != null)
            {
                timerTextLabel.text = value;
            }
        }
    }

    /// <summary>
    /// Hidden once counting starts, so during play the hourglass shows the time instead of the
    /// digits.
    /// </summary>
    bool TimerValueVisible
    {
        get
        {
            if (timerTextLabel != null)
            {
                return timerTextLabel.gameObject.activeSelf;
            }
            else
            {
                return false;
            }
        }
        set
        {
            if (timerTextLabel != null)
            {
                timerTextLabel.gameObject.SetActive(value);
            }
        }
    }

    /// <summary>
    /// Prefers the shared graphic's fail button; this screen's own button is used only when there
    /// is no shared graphic.
    /// </summary>
    Button FailButtonRef
    {
        get
        {
            if (stackManager.SharedGraphic != null)
            {
                return stackManager.SharedGraphic.missionFailedButton;
            }
            else if (missionFailedButton != null)
            {
                return missionFailedButton;
            }

            return null;
        }
    }

    /// <summary>
    /// Has no effect without a shared graphic. It also hands missionCustomBackground to the shared
    /// graphic, where ABUserInputScreen later reads it to undo the freeze animation.
    /// </summary>
    Action<Button> SunkCallback
    {
        set
        {
            if (stackManager.SharedGraphic != null)
            {
                stackManager.SharedGraphic.SetCurrentSunkButtonCallback(value);
                stackManager.SharedGraphic.customBackground = missionCustomBackground;
            }
        }
    }

    public bool PositiveResult
    {
        get;
        private set;
    }

    public TimerState TState
    {
        get
        {
            return tState;
        }
        private set
        {
            tState = value;
        }
    }

    public CustomBackground missionCustomBackground;

    // Sabbie
    ParticleSystem.EmissionModule particleEmitterModule;

    protected override void PopulateUI()
    {
        particleEmitterModule = stackManager.SharedGraphic.hourglassPs.emission;

        stackManager.SharedGraphic.ActivateHourglass();

        if (stackManager.SharedGraphic != null)
        {
            stackManager.SharedGraphic.bottomHourglass.fillAmount = 1f;
            stackManager.SharedGraphic.upperHourglass.fillAmount = 0f;

            // The sand emitter stays off until the first counting tick turns it on, so no sand
            // falls during the opening countdown.
            particleEmitterModule.enabled = false;
        }

        tState = TimerState.ready;
        // Surrender stays disabled until countdownDone enters the counting state.
        stackManager.SharedGraphic.surrenderButton.interactable = false;

        countdown = -1;
        TimerValue = "3";
        finalWarningPanel.gameObject.SetActive(true);

        Debug.Log(" Mission " + MissionData.missionIndex + " has " + MissionData.chapters[DataLayer.Instance.Difficulty].list.Length + " chapters");

        // Chapters are indexed first by difficulty and then by the session's current chapter.
        chapter = MissionData.chapters[DataLayer.Instance.Difficulty].list[DataLayer.Session.CurrentChapter];

        //UI Setup
        MissionTitle = MissionData.title;
        ObjectivesRecap = MissionData.objectives[0];
        // All three numbers are shown one-based. For example, mission index 0, chapter 1 of a
        // three-chapter list formats as 1, 2 and 3.
        ChapterRecap = string.Format(
           LocalizationManager.LocalizedString("MSN_EXT_INDEX"),
           MissionData.missionIndex + 1,
           DataLayer.Session.CurrentChapter + 1,
           MissionData.chapters[DataLayer.Instance.Difficulty].Length
            );
        //END UI setup

        StringBuilder cStringBuilder = new StringBuilder();
        cStringBuilder.Append(LocalizationManager.LocalizedString(MissionData.objectives[0]));

        if (stackManager.SharedGraphic != null)
        {
            // The first ObjectivesRecap write went to this screen's own label with the raw
            // objective. After this swap, the localized text is written to the shared graphic's
            // goal label instead.
            missionObjectivesRecapLabel = stackManager.SharedGraphic.missionGoal;
        }
        ObjectivesRecap = cStringBuilder.ToString();

        SunkCallback = OnMissionFailed;
    }

    public override void OnIsShown()
    {
        AudioManager.StopMainMusic();

        // This must be built before initializeEventsHandler, which reads chapterDuration and gap
        // from it.
        chapterDifficultyData = new ChapterDifficultyData()
        {
            difficulty = DataLayer.Instance.Difficulty,
            chapterDuration = chapter.GetModifiedDuration(DataLayer.Instance.PlayerCount),
            gap = chapter.Gap(DataLayer.Instance.PlayerCount)
        };

        initializeEventsHandler();

        tState = TimerState.starting;
        countdown = 3;

        TimerValue = "3";

        if (missionCustomBackground != null)
        {
            missionCustomBackground.StartCountdownAnimation();
        }

        // The opening countdown lasts three seconds; soundGuard only suppresses its sound effect.
        StartCoroutine(executeCountdown(3));
        if (!soundGuard)
        {
            AudioManager.PlayParallel("sfx_countdown");
        }
    }

    public void Hide()
    {

    }


    // sudden event management

    IMissionEventsHandler eventsHandler;

    private struct ChapterDifficultyData
    {
        public int difficulty;
        public int chapterDuration;
        public int gap;
    }

    private struct SuddenEventOccurrence
    {
        public int occurrenceTime;
        public EventsSequence.SuddenEvent eventReference;
    }

    /// <summary>
    /// Picks a handler from the sequence's handling mode and falls back to NoEventsHandler when
    /// there are no events or the mode is unknown. The handler gets the gap and the duration left
    /// after eventsTimeRange.start; for example, a 600-second chapter starting its events range at
    /// 60 gives 540.
    /// </summary>
    void initializeEventsHandler()
    {
        if (chapter.events != null && chapter.events.totalCount > 0)
        {
            switch (chapter.events.handling)
            {
                case EventsSequence.Handling.Regular:
                    eventsHandler = new EventsHandlerRegular();
                    break;

                case EventsSequence.Handling.RegularFixedOccurrence:
                    eventsHandler = new EventsHandlerFixedRegular();
                    break;

                case EventsSequence.Handling.Mission_8_ReleaseTheKraken:
                    eventsHandler = new EventsHandlerReleaseTheKraken(DataLayer.Instance.PlayerCount, DataLayer.Instance.Difficulty);
                    break;
                    
                case EventsSequence.Handling.Mission_9_KingOfKings:
                    eventsHandler = new EventsHandlerRegularExclusive();
                    break;

                case EventsSequence.Handling.Mission_10_DungeonSiege:
                    eventsHandler = new EventsHandlerTheSiege(DataLayer.Instance.PlayerCount, DataLayer.Instance.Difficulty);
                    break;

                default:
                    eventsHandler = new NoEventsHandler();
                    break;
            }
        }
        else
        {
            eventsHandler = new NoEventsHandler();
        }

        int referenceDuration = chapterDifficultyData.chapterDuration - chapter.eventsTimeRange.start;
        eventsHandler.PrepareEvents(chapterDifficultyData.gap, referenceDuration, chapter.events); 
    }

    /// <summary>
    /// Spreads totalCount events over the gap, with fixed-occurrence sequences delegated to
    /// calculateFixedSuddenEvents. Each event gets a randomized time around an evenly spaced
    /// optimal point and an event type drawn by weight. With two events, a minimumGap of 30 and a
    /// gap of 300: occurrenceDelta is 100 and the local window is 170. The first optimal point is
    /// 85, and the random offset lies in -85..84, giving 0..169.
    /// </summary>
    void prepareEvents()
    {
        if (chapter.events != null && chapter.events.totalCount > 0)
        {
            nextSuddenEvent = 0;
            EventsSequence eventSequenceRef = chapter.events;
            if (eventSequenceRef.handling == EventsSequence.Handling.RegularFixedOccurrence)
            {
                calculateFixedSuddenEvents();
                return;
            }

            System.Random generator = new System.Random();
            suddenEventsTiming = new SuddenEventOccurrence[eventSequenceRef.totalCount];
            // A single event needs no spacing from a neighbour, so the minimum gap only applies
            // with two or more.
            int eventWindow = suddenEventsTiming.Length > 1 ? eventSequenceRef.minimumGap : 0;
            int occurrenceDelta = chapterDifficultyData.gap / (suddenEventsTiming.Length+1); // if there are more events we divide the gap

            Debug.Log("chapterDifficultyData.gap " + chapterDifficultyData.gap);
            Debug.Log("occurrenceDelta " + occurrenceDelta);

            // Builds running sums of the event weights. For example, weights 50, 30 and 20 become
            // 50, 80 and 100.
            int[] probabilityValues = new int[eventSequenceRef.events.Length];
            probabilityValues[0] = eventSequenceRef.events[0].eventValue;
            for (int i = 1; i<probabilityValues.Length; i++)
            {
                probabilityValues[i] = probabilityValues[i - 1] + eventSequenceRef.events[i].eventValue;
            }

            for (int i = 0; i<suddenEventsTiming.Length; i++)
            {
                                
                suddenEventsTiming[i] = new SuddenEventOccurrence();

                int localEventWindow = (occurrenceDelta * 2) - eventWindow;
                // Later events are pushed to at least the previous time plus eventWindow plus half
                // the window, keeping the minimum gap between consecutive events.
                int optimalPoint = (i * occurrenceDelta) + (localEventWindow / 2);

                if (i != 0)
                {
                    optimalPoint = Mathf.Max(
                        ( suddenEventsTiming[i-1].occurrenceTime + eventWindow + ( localEventWindow / 2 )),
                        optimalPoint);
                }
                
                int overlap = 0;
                
                if (i != 0 && suddenEventsTiming[i-1].occurrenceTime > (optimalPoint - (localEventWindow / 2)))
                {
                    overlap = suddenEventsTiming[i-1].occurrenceTime - ( i * occurrenceDelta ) - eventWindow;
                    localEventWindow -= overlap + eventWindow;
                }

                Debug.Log("optimalPoint " + optimalPoint);
                Debug.Log("eventWindow " + localEventWindow);
                Debug.Log("overlap " + overlap);

                // Offsets the time by a random amount centred on the optimal point. The range is
                // shifted by any overlap, which also shrinks the window.
                int timing = generator.Next(localEventWindow) -  ((localEventWindow / 2) - overlap);
                Debug.Log("timing " + timing);

                suddenEventsTiming[i].occurrenceTime = optimalPoint + timing;

                // for some reason System.Random does not draw a interger from 0 to 100. It draw from 0 to 99 so we alter
                // it by hand
                int probability = generator.Next(101);

                // Picks the first slot whose running sum reaches the draw. With sums 50, 80 and
                // 100, a draw of 65 picks the second event; a draw above the last sum leaves
                // eventReference at its default.
                for (int p = 0; p<probabilityValues.Length; p++)
                {
                    if (probability <= probabilityValues[p])
                    {
                        suddenEventsTiming[i].eventReference = eventSequenceRef.events[p];
                        break;
                    }
                }

            }

            for (int i = 0; i<suddenEventsTiming.Length; i++)
            {
                // Converts elapsed seconds to seconds remaining. For example, 600 − 60 − 85 gives
                // 455, the countdown value at which the event is due.
                suddenEventsTiming[i].occurrenceTime = chapterDifficultyData.chapterDuration - chapter.eventsTimeRange.start - suddenEventsTiming[i].occurrenceTime;   
                Debug.Log(string.Format("Sudden event {0}({1}) will occur at {2}", suddenEventsTiming[i].eventReference.eventId, suddenEventsTiming[i].eventReference.parameters, suddenEventsTiming[i].occurrenceTime));
            }
        }
        else
        {
            Debug.Log("There is no sudden event data");
        }
     }

    /// <summary>
    /// Places gap / minimumGap events exactly minimumGap apart, for example 300 / 60 gives five
    /// events at 60, 120 and so on. It reads seq.events by those indices, so the sequence needs at
    /// least that many entries.
    /// </summary>
    void calculateFixedSuddenEvents()
    {
        EventsSequence seq = chapter.events;
        suddenEventsTiming = new SuddenEventOccurrence[chapterDifficultyData.gap / seq.minimumGap];
        List<EventsSequence.SuddenEvent> lstEvents = new List<EventsSequence.SuddenEvent>();

        System.Random rnd = new System.Random();

        // shuffle
        int lastKrakenPos = -1;
        for (int i = 0; i<suddenEventsTiming.Length; i++)
        {
            // Events with a value of 100 keep their order and act as anchors. The others are
            // inserted at a random index after the latest anchor.
            if( seq.events[i].eventValue == 100 )
            {
                lstEvents.Add(seq.events[i]);
                lastKrakenPos = i;
                continue;
            }

            // Next's upper bound is exclusive, so after the +1 the index lies in
            // lastKrakenPos+1..i. That is never past the list's current count of i; with an anchor
            // at 0 and i = 3, the index is 1 to 3.
            int r = rnd.Next(lastKrakenPos, i)+1;

            lstEvents.Insert(r, seq.events[i]);
        }

        int x = 0;
        int evTiming = 0;
        for (; x< suddenEventsTiming.Length; x++)
        {
            suddenEventsTiming[x] = new SuddenEventOccurrence();
            evTiming += seq.minimumGap;
            suddenEventsTiming[x].occurrenceTime = evTiming;
            suddenEventsTiming[x].eventReference = lstEvents[x];
        }

        for ( int a = 0; a < suddenEventsTiming.Length; a++ )
        {
            // Converts to seconds remaining, the same as prepareEvents; the log shows
            // chapterDuration minus that as the elapsed time.
            suddenEventsTiming[a].occurrenceTime = chapterDifficultyData.chapterDuration - chapter.eventsTimeRange.start - suddenEventsTiming[a].occurrenceTime;
            
            Debug.Log(string.Format("Sudden event {0}({1}) will occur in {2}' (at {3} til end)"
                                    , suddenEventsTiming[a].eventReference.eventId, suddenEventsTiming[a].eventReference.parameters
                                    , chapterDifficultyData.chapterDuration - suddenEventsTiming[a].occurrenceTime
                                    ,suddenEventsTiming[a].occurrenceTime));
        }
    }

    /// <summary>
    /// Shared by both phases. The running factor is 0 while paused, so remainingRoundTime stops
    /// without the coroutine ending. lastSignal starts at 3, so the opening countdown reports 2, 1
    /// and 0, which are displayed as 3, 2 and 1. A 600-second chapter first reports 599.
    /// </summary>
    IEnumerator executeCountdown(float count)
    {
        if (missionCustomBackground != null && TState == TimerState.starting)
        {
            missionCustomBackground.StartCountdownAnimation();
        }

        UnityEngine.Debug.Log("StartWave COUNTDOWN");
        remainingRoundTime = count;
        int lastSignal = 3;
        while (remainingRoundTime > 0)
        {
            int runningFactor = Convert.ToInt32(!(TState == TimerState.paused));
            remainingRoundTime -= Time.deltaTime * runningFactor;

            // Reports only when the truncated second changes and is not negative, so
            // countdownUpdated runs once per second.
            if ((int)remainingRoundTime != lastSignal && ((int)remainingRoundTime >= 0) )
            {
                lastSignal = (int)remainingRoundTime;

                countdownUpdated(lastSignal);
            }
            yield return null;
        }

        countdownDone();

        // This runs after both countdowns, so in that mission the button appears as soon as the
        // opening countdown ends.
        if(DataLayer.Session.CurrentMissionId == (int)Missions.TheKraken)
        {
            krakenCompleteButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// In the starting state it shows count + 1. In counting it formats mm:ss, for example 125
    /// becomes 02:05, and sets the hourglass fills from count / chapterDuration, for example 300 of
    /// 600 gives 0.5 and 0.5. Cues fire at 59 and 11 seconds left, and the warning blinks on every
    /// tick from 10 down.
    /// </summary>
    void countdownUpdated(int count)
    {
        if (TState == TimerState.starting)
        {
            TimerValue = string.Empty + (count + 1);
        }
        else if (TState == TimerState.counting)
        {
            int minutes = count / 60;
            TimerValue = string.Format("{0:D2}:{1:D2}", minutes, count - (minutes * 60));

            if (stackManager.SharedGraphic != null)
            {
                stackManager.SharedGraphic.bottomHourglass.fillAmount = (float)count / (float)chapterDifficultyData.chapterDuration;
                stackManager.SharedGraphic.upperHourglass.fillAmount = 1f - ((float)count / (float)chapterDifficultyData.chapterDuration);

                particleEmitterModule.enabled = true;
            }

            if (count == 59)
            {
                AudioManager.StopMainMusic();
                AudioManager.PlayParallel("sfx_gameplay_adv");
                AudioManager.PlayParallel("sfx_parrot_time");
            }

            if ( count == 11 )
            {
                AudioManager.PlayParallel("sfx_parrot_time");
                finalWarningPanel.gameObject.SetActive(true);

                if (missionCustomBackground != null)
                {
                    missionCustomBackground.ManageAnimatorSpeed(1f);
                }
            }

            
            if ( count <= 10 )
            {
                finalWarningAnimator.SetTrigger("blink");
            }

            // end
            if (count == 0)
            {
                particleEmitterModule.enabled = false;
                AudioManager.StopParallelMusic();
            }

            // Called every counting second with the seconds left. The handler is never null here
            // because NoEventsHandler stands in when there are no events.
            eventsHandler.DisplayEvents(count, this);
        }
    }

    /// <summary>
    /// Delays the pirate voice by half a second after counting begins.
    /// </summary>
    IEnumerator PirateVoicesCo() { yield return new WaitForSeconds(.5f); GetComponent<AudioManagerEntry>().PlayRandomSound("sfx_start_pirate_0"); }
    /// <summary>
    /// The first call moves starting to counting and launches the chapter countdown. The next moves
    /// counting to expired and finishes at once unless an event screen is open, in which case
    /// CloseSuddenEventScrren finishes it. In other states only the goal animator trigger runs.
    /// </summary>
    void countdownDone()
    {
        stackManager.SharedGraphic.goalAnimator.SetTrigger("in");

        if (TState == TimerState.starting)
        {
            FailButtonRef.interactable = true;

            TState = TimerState.counting;

            stackManager.SharedGraphic.surrenderButton.interactable = true;

            if (missionCustomBackground != null)
            {
                missionCustomBackground.StartAnimation(false);

                stackManager.SharedGraphic.hourglassAnimator.SetTrigger("on");
            }

            AudioManager.PlayMusicParallel("music_amb_sea");

            AudioManager.PlayMainMusic("music_gameplay");

            // sabbie
            AudioManager.PlayLoop("sfx_sand", "sfx_sand", "Sound");

            StartCoroutine(PirateVoicesCo());

            TimerValueVisible = false;
            finalWarningPanel.gameObject.SetActive(false);

            StartCoroutine(executeCountdown(chapterDifficultyData.chapterDuration));
        }
        else if(TState == TimerState.counting)
        {
            TState = TimerState.expired;

            TimerValue = string.Empty;
            

            if (missionCustomBackground != null)
            {
                stackManager.SharedGraphic.DeactivateAnimatorWrapper();
                missionCustomBackground.StopAnimation(false);

                // sabbie                
                AudioManager.StopLoop("sfx_sand", true);
            }
            
            if (displayedEventScreen == null)
            {
                PositiveResult = true;
                goToNextScreen();
            }
        }
    }

    /// <summary>
    /// At most one event screen is tracked; a new one replaces the old.
    /// </summary>
    private RectTransform displayedEventScreen;
    public Button krakenCompleteButton;

    public bool soundGuard;

    /// <summary>
    /// Destroys the previous screen immediately, so it is gone before the new one is parented. Then
    /// it reparents the given root under this screen with unit scale, zero offset and zero
    /// sizeDelta.
    /// </summary>
    public void DisplayEventScreen(RectTransform eventScreenRoot)
    {
        if (displayedEventScreen != null)
        {
            DestroyImmediate(displayedEventScreen.gameObject);
            displayedEventScreen = null;
        }

        RectTransform eventRt = eventScreenRoot.transform as RectTransform;

        eventRt.SetParent(transform);
        eventRt.localScale = Vector3.one;
        eventRt.localPosition = Vector3.zero;
        eventRt.sizeDelta = Vector2.zero;

        displayedEventScreen = eventScreenRoot;

        AudioManager.PlayParallel("parrot_notification_nosilence");
    }

    /// <summary>
    /// Loads the screen prefab from Resources by event id. For new tentacles and the default id,
    /// the parameters are appended to the resource name.
    /// </summary>
    void showSuddenEvent(SuddenEventOccurrence occurrence)
    {
        if (occurrence.eventReference.eventId == EventId.KrakenNewTentacle || occurrence.eventReference.eventId == default(EventId))
        {
            suddenEventScreen = Instantiate(
            Resources.Load<SuddenEventBasicScreen>("SuddenEvents/" + occurrence.eventReference.eventId + occurrence.eventReference.parameters));
        }
        else
        {
        suddenEventScreen = Instantiate(
            Resources.Load<SuddenEventBasicScreen>("SuddenEvents/" + occurrence.eventReference.eventId));
        }

        suddenEventScreen.Initialize(occurrence.eventReference.parameters, this);

        RectTransform senRt = suddenEventScreen.transform as RectTransform;

        senRt.SetParent(transform);
        senRt.localScale = Vector3.one;
        senRt.localPosition = Vector3.zero;
        senRt.sizeDelta = Vector2.zero;
    }

    /// <summary>
    /// Once the timer has expired, closing the last event screen is what advances to the next
    /// screen.
    /// </summary>
    public void CloseSuddenEventScrren()
    {
        if( displayedEventScreen != null )
        {
            Destroy(displayedEventScreen.gameObject);
            displayedEventScreen = null;

            if(TState == TimerState.expired)
            {
                PositiveResult = true;
                goToNextScreen();
            }
        }
    }

    /// <summary>
    /// Toggles pause. Entering freezes the countdown through its running factor and stops the
    /// hourglass, goal animations and music. Leaving restores the saved state and sets the same
    /// pieces running at normal speed.
    /// </summary>
    public void Pause()
    {
        
        if (TState != TimerState.paused)
        {
            prePauseTimerState = TState;

            TState = TimerState.paused;

            // hourglass
            stackManager.SharedGraphic.hourglassPs.Pause();
            stackManager.SharedGraphic.hourglassAnimator.speed = 0f;
            // goal bubble
            stackManager.SharedGraphic.goalAnimator.speed = 0f;
            // child
            stackManager.SharedGraphic.goalAnimator.gameObject.GetComponentInChildren<Animation>()["goal_sign_oscillate_child_legacy"].speed = 0f;
            // music
            AudioManager.PauseMainMusic();

            if (pausedBackground != null)
            {
                pausedBackground.gameObject.SetActive(true);
            }

            if (missionCustomBackground != null)
            {
                missionCustomBackground.StopAnimation(true);
            }
        }
        else
        {   
            TState = prePauseTimerState;

            //musica
            AudioManager.UnpauseMainMusic();

            //Animazioni

            stackManager.SharedGraphic.hourglassPs.Play();
            stackManager.SharedGraphic.hourglassAnimator.speed = 1f;
            stackManager.SharedGraphic.goalAnimator.speed = 1f;
            stackManager.SharedGraphic.goalAnimator.gameObject.GetComponentInChildren<Animation>()["goal_sign_oscillate_child_legacy"].speed = 1f;

            if (pausedBackground != null)
            {
                pausedBackground.gameObject.SetActive(false);
            }
            
            if (missionCustomBackground != null)
            {
                missionCustomBackground.StartAnimation(true);
            }
            
        }
    }

    /// <summary>
    /// Unity calls this when the app loses or regains focus on mobile. Losing focus during counting
    /// or expired shows the exit confirmation; in the starting or paused states it is ignored.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (TState == TimerState.paused || tState == TimerState.starting)
            return;

        if (pauseStatus)
        {
            stackManager.SharedGraphic.PromptExitConfirmPopup();
        }
        else
        {

        }
    }

    /// <summary>
    /// Disables the button first so a repeat press cannot push the next screen twice, then records
    /// a negative result.
    /// </summary>
    public void OnMissionFailed(Button failButton)
    {
        failButton.interactable = false;

        PositiveResult = false;

        PushNextScreen();

        if (stackManager.SharedGraphic != null)
        {
            stackManager.SharedGraphic.SetAnimatorStateToScreen(ABGameplaySharedGraphic.AnimatorScreen.Sinked);
        }
    }
    
    /// <summary>
    /// Activates the freeze animation, which ABUserInputScreen.OnConfirm later deactivates on the
    /// shared graphic's custom background.
    /// </summary>
    void goToNextScreen()
    {
        if (stackManager.SharedGraphic != null)
        {
            if (missionCustomBackground != null)
            {
                missionCustomBackground.ActivateFreezeAnimation();
            }
            stackManager.SharedGraphic.SetAnimatorStateToScreen(ABGameplaySharedGraphic.AnimatorScreen.ChapterEnd);
        }
        PushNextScreen();
    }
    

    /// <summary>
    /// Stands in when a chapter has no events, so callers need no null checks; it reports no events
    /// and a next timing of 0.
    /// </summary>
    private class NoEventsHandler : IMissionEventsHandler
    {
        public NoEventsHandler() { }

        public void PrepareEvents(int eventsFullWindow, int eventsWindowOpening, EventsSequence sequence) { }

        public bool DisplayEvents(int currentCount, ABTimerScreen eventsRoot) { return false; }
        public int NextEventTiming() { return 0; }
        public bool HasMoreEvents() { return false; }
    }

    /// <summary>
    /// Disables the button while the popup is open. Cancel (0) re-enables it; confirm (1) sends the
    /// truncated remaining seconds to analytics and ends the countdown at once.
    /// </summary>
    public void PrompKrakenConfirmPopup(Button myButton )
    {
        
        GenericPopup krakenConfirmPopup = DataLayer.GraphicResources.InstantiateBinaryKrakenPopup( GetComponent<RectTransform>(), 
           LocalizationManager.LocalizedString("KRAKEN_PROMPT_TITLE"),
           LocalizationManager.LocalizedString("KRAKEN_PROMPT_DESCRIPTION"),
           LocalizationManager.LocalizedString("KRAKEN_PROMPT_CANCEL"),
           LocalizationManager.LocalizedString("KRAKEN_PROMPT_CONFIRM") );

        krakenConfirmPopup.DisplayBackground = true;

        myButton.interactable = false;

        krakenConfirmPopup.ButtonPressed += (int buttonId) =>
        {
            // 0 cancel, 1 confirm
            if (buttonId == 0) // annulla
            {
                krakenConfirmPopup.Dispose();
                myButton.interactable = true;
            }
            else // conferma
            {
                string eventName = "Durata kraken";
                Dictionary<string, object> eventParameters = new Dictionary<string, object>();
                eventParameters.Add("duration", (int)remainingRoundTime);

                DataLayer.SendAnalitycsCustomEvent(eventName, eventParameters);

                DEV_completeCountdown();

                krakenConfirmPopup.Dispose();
                
            }


        };
        
    }

    /// <summary>
    /// Forces the zero-second tick and the end step immediately, whatever time remains.
    /// </summary>
    public void DEV_completeCountdown()
    {
        countdownUpdated(0);
        countdownDone();
    }

    /// <summary>
    /// Sets the countdown to 12 seconds before the next event's remaining-seconds timing; for
    /// example, an event due at 300 gives 312. The button stays enabled only while events remain.
    /// </summary>
    public void DEV_10SecsToNextEvent(Button b)
    {
        if( eventsHandler != null )
        {
            if (eventsHandler.HasMoreEvents())
            {
                remainingRoundTime = eventsHandler.NextEventTiming() + 12;
            }
            b.interactable = eventsHandler.HasMoreEvents();
        }
    }
}
