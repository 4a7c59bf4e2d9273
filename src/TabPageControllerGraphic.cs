/*
 * Drives the mission briefing tab bar. InitializeGraphic must run first: it opens only the first
 * tab, applies the tab icons from a full tab context, and labels the next button. Each tab change
 * runs UpdateSelectedTab as a coroutine. It records the furthest tab reached in maxSelectable,
 * unlocks tabs up to it, switches the next label to start once all tabs are reached, and lets the
 * board-setup page manage the next button. An overlay blocks input while the tab stack animates.
 * Each path ends with InputDelayActivator, which clears the overlay after inputInhibitionDelay
 * seconds.
 */
using UnityEngine;
using System.Collections;
using static DataLayer;
using TMPro;

public class TabPageControllerGraphic : MonoBehaviour
{
    /// <summary>
    /// Seconds to wait before the input overlay is turned off.
    /// </summary>
    public float inputInhibitionDelay = .5f;

    public RectTransform inputInhibitor;
    public RectTransform screenRect;

    public StackPageNavigationManager tabStackManager;
    public TextMeshProUGUI missionIndexLabel;
    public TextMeshProUGUI tabTitleLabel;

    public class TabGraphicContext : ITabContext
    {
        public string tabTitle;
        public string missionIndexDesctiption;
    }

    public enum ButtonIcon
    {
        story,
        what_you_need,
        prepare_ship,
        prepare_board,
        goal,
        custom_tab
    }

    public SCToggle[] tabButtons;
    ImageCollection[] tabIcons;

    public UnityEngine.UI.Button nextButton;
    public TextMeshProUGUI nextButtonLabel;
    public TextMeshProUGUI nextButtonLabel2;

    private string NextButtonText
    {
        get { return nextButtonLabel.text; }
        set { nextButtonLabel.text = value; }
    }
    private string NextButtonText2
    {
        get { return nextButtonLabel2.text; }
        set { nextButtonLabel2.text = value; }
    }

    /// <summary>
    /// The number of unlocked tabs, counted from the first; the furthest unlocked tab is
    /// maxSelectable - 1.
    /// </summary>
    int maxSelectable = 0;
    int tabCount = 0;
    int lasDisplayed = 0;
    /// <summary>
    /// Becomes true once every tab has been unlocked and stays true while earlier tabs are
    /// revisited.
    /// </summary>
    public bool lastSectionReached;

    /// <summary>
    /// Guards UpdateSelectedTab against running twice at once. CanUpdateTab exposes it.
    /// </summary>
    bool isAnimating = false;
    public string MissionIndexDescription
    {
        get
        {
            if (missionIndexLabel != null)
            {
                return missionIndexLabel.text;
            }
            else
            {
                return null;
            }
        }
        set
        {
            if (missionIndexLabel != null)
            {
                missionIndexLabel.text = value;
            }
        }
    }

    public string TabTitle
    {
        get
        {
            if (tabTitleLabel != null)
            {
                return tabTitleLabel.text;
            }
            else
            {
                return null;
            }
        }
        set
        {
            if (tabTitleLabel != null)
            {
                tabTitleLabel.text = value;
            }
        }
    }

    GenericPopup exitConfirmPopup;
    
    public bool CanUpdateTab
    {
        get
        {
            return !isAnimating;
        }
    }

    /// <summary>
    /// The overlay's active state is the "inputs disabled" flag. While it is active it covers the
    /// screen and blocks clicks.
    /// </summary>
    private bool DisabledInputs
    {
        get { return inputInhibitor.gameObject.activeSelf; }
        set { inputInhibitor.gameObject.SetActive(value); }
    }

    /// <summary>
    /// Applies the value after the delay. Until then the overlay keeps whatever state it had.
    /// </summary>
    IEnumerator InputDelayActivator(bool value)
    {
        yield return new WaitForSeconds(inputInhibitionDelay);
        DisabledInputs = value;
    }

    public void InitializeGraphic(int totalTabCount, ITabContext tabContext)
    {
        tabCount = totalTabCount;
        // Resets progress, so calling this again restarts the briefing at the first tab.
        maxSelectable = 1;
        lasDisplayed = 0;
        tabIcons = new ImageCollection[tabButtons.Length];

        MissionTabContentDataSource.FullTabContext fullContext = tabContext as MissionTabContentDataSource.FullTabContext;


        for (int i = 0; i < tabButtons.Length; i++)
        {
            // Only the first toggle can be used at the start.
            tabButtons[i].IsInteractable = (i == 0);

            tabIcons[i] = tabButtons[i].gameObject.GetComponent<ImageCollection>();

            // Only buttons with an icon entry in a full context get sprites. ImageCollection is
            // expected on every button, because tabIcons is filled from it for all of them.
            if (fullContext != null && i < fullContext.tabIcons.Length)
            {
                tabIcons[i].ApplySpriteCollection(GraphicResources.GetSpritesCollection_TabIcon(fullContext.tabIcons[i]), new float[] { .3f });
            }
        }

        // The first tab's title comes only from a full context whose starting context is a
        // TabGraphicContext.
        if (fullContext != null && fullContext.startingTabGraphicContext is TabGraphicContext)
        {
            TabGraphicContext gData = fullContext.startingTabGraphicContext as TabGraphicContext;
            TabTitle = gData.tabTitle;
            MissionIndexDescription = gData.missionIndexDesctiption;
        }
        NextButtonText = LocalizationManager.LocalizedString("BRIEF_BTN_NEXT");
        NextButtonText2 = LocalizationManager.LocalizedString("BRIEF_BTN_NEXT");
        isAnimating = false;

        // Lifts the overlay after the delay, without first setting it on.
        StartCoroutine(InputDelayActivator(false));

    }
    public IEnumerator UpdateSelectedTab(int tabIndex, ITabContext tabContext)
    {
        
        // A call made while one is running ends at once and is not queued, so that tab change is
        // dropped.
        if (isAnimating)
            yield break;
        
        isAnimating = true;
        DisabledInputs = true;

        // Revisiting an earlier tab never lowers progress. For example, going from tab 2 back to
        // tab 0 keeps maxSelectable at 3.
        maxSelectable = Mathf.Max(maxSelectable, tabIndex + 1);

        if (tabContext is TabGraphicContext)
        {
            TabGraphicContext gData = tabContext as TabGraphicContext;
            TabTitle = gData.tabTitle;
            MissionIndexDescription = gData.missionIndexDesctiption;
        }

        if (maxSelectable == tabIndex + 1 && lasDisplayed != tabIndex)
        {
            lasDisplayed = tabIndex;
        }

        // This loop indexes tabButtons up to tabCount, so at least that many buttons are required.
        for (int i = 0; i < tabCount; i++)
        {
            tabButtons[i].IsInteractable = i < maxSelectable;
        }

        tabButtons[tabIndex].IsOn = true;

        // The label reads start once all tabs are unlocked, even while an earlier tab is shown.
        NextButtonText = (maxSelectable == tabCount) ?
            LocalizationManager.LocalizedString("BRIEF_BTN_STARTSHORT") :
            LocalizationManager.LocalizedString("BRIEF_BTN_NEXT");

        NextButtonText2 = (maxSelectable == tabCount) ?
            LocalizationManager.LocalizedString("BRIEF_BTN_STARTSHORT") :
            LocalizationManager.LocalizedString("BRIEF_BTN_NEXT");

        lastSectionReached = (maxSelectable == tabCount);

        if(maxSelectable == tabCount)
        {
            // All tabs are unlocked. The next button is enabled only on the last tab.
            if (tabIndex + 1 == maxSelectable)
            {
                nextButton.interactable = true;
            }
            else
            {
                // On an earlier tab, the board-setup page has its button reference cleared and the
                // button is disabled. Other pages only disable it.
                if (tabStackManager.ActualPage is MissionTab_BoardSetup)
                {
                    if (tabIndex + 1 == maxSelectable)
                    {
                        ((MissionTab_BoardSetup)tabStackManager.ActualPage).nextTabButton = nextButton;
                    }
                    else
                    {
                        ((MissionTab_BoardSetup)tabStackManager.ActualPage).nextTabButton = null;
                        nextButton.interactable = false;
                    }
                }
                else
                {
                    nextButton.interactable = false;
                }
                
            }
        }
        else
        {
            // Not all tabs are unlocked. On the board-setup page on the furthest tab, the page
            // receives the button and decides its state; otherwise the button is disabled here.
            if (tabStackManager.ActualPage is MissionTab_BoardSetup)
            {
                Debug.Log("**** UPDATE NEXT ****");
                if (tabIndex + 1 == maxSelectable)
                {
                    ((MissionTab_BoardSetup)tabStackManager.ActualPage).nextTabButton = nextButton;
                }
                else
                {
                    ((MissionTab_BoardSetup)tabStackManager.ActualPage).nextTabButton = null;
                    nextButton.interactable = false;
                }
            }
            else
            {
                // On other pages, next is usable only on the furthest tab. For example, with 4
                // tabs and progress 2, tab 1 enables it and tab 0 does not.
                nextButton.interactable = (tabIndex + 1 == maxSelectable);
            }
            
        }

        // Waits at least one frame, then until the tab stack stops animating, before allowing
        // another update.
        yield return null;

        while (tabStackManager.IsAnimating)
        {
            yield return null;
        }

        isAnimating = false;

        StartCoroutine(InputDelayActivator(false));
    }

    public void Hide()
    {
        // Only the objectives page is hidden, and input is blocked for the delay. Otherwise
        // nothing happens.
        if (tabStackManager.ActualPage is MissionTab_Objectives)
        {
            ((MissionTab_Objectives)tabStackManager.ActualPage).Hide();

            DisabledInputs = true;

            StartCoroutine(InputDelayActivator(false));
        }
    }
}
