/*
 * Builds the ordered tab list of a mission screen and serves tab icons, titles and page instances
 * from it. Reload must run first, because every other method indexes that list or reads the
 * mission data that Reload stores. GetTabContent and WillPushNext both give mission screens the
 * stored mission data and gameplay flow before calling InitializeSection.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionTabContentDataSource : MonoBehaviour, ITabContentDataSource
{
    /// <summary>
    /// Context for the whole tab bar: one icon per tab in list order, plus the graphic context of
    /// the starting tab.
    /// </summary>
    public class FullTabContext : ITabContext
    {
        public TabPageControllerGraphic.ButtonIcon[] tabIcons;
        public ITabContext startingTabGraphicContext;
    }

    private class Tab
    {
        public LazySection prefab;
        public TabPageControllerGraphic.ButtonIcon icon;
        public int titleIndex; // TAB_TITLE_<titleIndex>
    }

    public MissionTab_Story storyTab;
    public MissionTab_DeckCardList whatYouNeedTab;
    public MissionTab_ShipSetup shipSetupTab;
    public MissionTab_BoardSetup boardSetupTab;
    public MissionTab_Objectives objectivesTab;
    public MissionTab_Resume resumeTab;

    ABGameplayFSM gameplayFlow;
    MissionData mData;

    List<Tab> tabs = new List<Tab>();

    public void Reload(ABGameplayFSM flow, MissionData missionData)
    {
        gameplayFlow = flow;
        mData = missionData;
        tabs.Clear();

        int chapterIndex = DataLayer.Session.CurrentChapter;
        Chapter chapter = missionData.chapters[DataLayer.Instance.Difficulty].list[chapterIndex];

        // Example: chapter 0 gives story, what you need, ship setup, board setup, the custom tab
        // if the chapter has one, then objectives; later chapters replace the first three tabs
        // with resume.
        if (chapterIndex == 0)
        {
            addTab(storyTab, TabPageControllerGraphic.ButtonIcon.story, 0);
            addTab(whatYouNeedTab, TabPageControllerGraphic.ButtonIcon.what_you_need, 1);
            addTab(shipSetupTab, TabPageControllerGraphic.ButtonIcon.prepare_ship, 2);
        }
        else
        {
            addTab(resumeTab, TabPageControllerGraphic.ButtonIcon.story, 6);
        }

        addTab(boardSetupTab, TabPageControllerGraphic.ButtonIcon.prepare_board, 3);

        if (chapter.hasCustomTab)
        {
            addTab(DataLayer.GraphicResources.GetPrefabRef_PTBCustomTab().GetComponent<LazySection>(), TabPageControllerGraphic.ButtonIcon.custom_tab, 5);
        }

        // the goal stays the last tab
        addTab(objectivesTab, TabPageControllerGraphic.ButtonIcon.goal, 4);
    }

    void addTab(LazySection prefab, TabPageControllerGraphic.ButtonIcon icon, int titleIndex)
    {
        tabs.Add(new Tab { prefab = prefab, icon = icon, titleIndex = titleIndex });
    }

    public int GetTabCount()
    {
        return tabs.Count;
    }

    public ITabContext GetInitializationContext(int startingTabIndex)
    {
        TabPageControllerGraphic.ButtonIcon[] icons = new TabPageControllerGraphic.ButtonIcon[tabs.Count];

        for (int i = 0; i < tabs.Count; i++)
        {
            icons[i] = tabs[i].icon;
        }

        return new FullTabContext
        {
            tabIcons = icons,
            startingTabGraphicContext = GetTabContext(startingTabIndex)
        };
    }

    public ITabContext GetTabContext(int tabIndex)
    {
        // The title key is TAB_TITLE_ plus the tab's titleIndex, e.g. TAB_TITLE_6 for resume;
        // missionIndex is shown one-based, so 0 is formatted as 1.
        return new TabPageControllerGraphic.TabGraphicContext
        {
            tabTitle = LocalizationManager.LocalizedString("TAB_TITLE_" + tabs[tabIndex].titleIndex),
            missionIndexDesctiption = string.Format(LocalizationManager.LocalizedString("MSN_INDEX"), mData.missionIndex + 1)
        };
    }

    public LazySection GetTabContent(StackPageNavigationManager stack, int selectedTab)
    {
        // The page is created under the stack's rect but not pushed; showing it is left to the
        // caller.
        LazySection tab = stack.InstantiateSection(tabs[selectedTab].prefab);

        if (tab is ABMissionScreen)
        {
            ABMissionScreen screen = tab as ABMissionScreen;
            screen.MissionData = mData;
            screen.GameplayFlow = gameplayFlow;
        }

        tab.InitializeSection();

        return tab;
    }

    public void WillPushNext(LazySection next)
    {
        if (next is ABMissionScreen)
        {
            ABMissionScreen screen = next as ABMissionScreen;
            screen.MissionData = mData;
            screen.GameplayFlow = gameplayFlow;
        }

        // The flow is told about the page before the page initializes; with no flow set, this step
        // is skipped.
        if (gameplayFlow != null)
        {
            gameplayFlow.NextScreenPushed(next);
        }

        next.InitializeSection();
    }
}
