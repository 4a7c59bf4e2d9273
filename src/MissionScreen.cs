/*
 * Base mission page that fills its titles from chapterData and hides the next button when there is
 * no next screen. When moving on to a Prototype_TimerScreen, it copies the chapter data and its
 * texts into that screen. It can also push an alternative screen instead of the usual next one.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionScreen : BasicUIScreen
{
    public Text missionTitle;
    public Text chapterTitle;


    public Button nextScreenButton;
    public Button previousScreenButton;
    public LazySection nextALTernativeScreen;

    public ChapterData chapterData;

    public override void InitializeSection(params GameObject[] initializationData)
    {
        if (nextScreen == null && nextScreenButton != null)
            nextScreenButton.gameObject.SetActive(false);

        if (chapterData != null)
        {
            missionTitle.text = chapterData.missionTitle;
            chapterTitle.text = chapterData.missionChapterTitle;
        }
    }

    public override void OnWillDisappear(LazySection next)
    {
        // This is an exact type match; any other next screen gets nothing copied.
        if (next.GetType() == typeof(Prototype_TimerScreen))
        {
            if(chapterData != null)
            {
                Prototype_TimerScreen nextScreen = (Prototype_TimerScreen)next;

                Debug.Log("<color='cyan'>USING missionInfo.chapterData </color>" + chapterData.name);

                // Instantiate gives the timer screen its own clone of the chapter data, not the
                // shared object.
                nextScreen.chapterData = Instantiate(chapterData);

                string fixedText = chapterData.missionObjectives;
                // This puts each " *" bullet on its own line, e.g. "Find gold * Escape" becomes
                // "Find gold\n* Escape"; Trim then strips any leading and trailing whitespace.
                fixedText = fixedText.Replace(" *", "\n*");
                fixedText = fixedText.Trim();

                nextScreen.missionObjectivesRecap.text = fixedText;
                nextScreen.missionSpecialRules.text = chapterData.missionSpecialRules;
                // Carries the link to the following chapter and the last-chapter flag so the timer
                // screen knows where to go next.
                nextScreen.nextChapterScreen = chapterData.nextChapter;

                nextScreen.missionTitle.text = chapterData.missionTitle;
                nextScreen.chapterTitle.text = chapterData.missionChapterTitle;

                nextScreen.IsLastChapter = chapterData.isLastChapter;
            }
            else
            {
                Debug.Log("<color='red'>USING DEPRECATED missionInfo. HUSTON WE HAVE A PROBLEM. </color>");
            }

        }
    }

    public void PushNextALTernativeScreen()
    {
        stackManager.InstantiateAndPushPage(nextALTernativeScreen);
    }




}
