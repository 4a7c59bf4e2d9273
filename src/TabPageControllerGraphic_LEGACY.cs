/*
 * Animator-based tab bar. Tab buttons appear through an "is_visible" bool, a separate animated
 * next arrow is triggered when a new tab is reached, and a next-screen button appears only when
 * every tab is unlocked. UpdateSelectedTab is a coroutine that blocks input until the arrow's
 * state behaviour is ready and the tab stack stops animating. Unlike the newer controller, it
 * lifts the overlay immediately.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class TabPageControllerGraphic_LEGACY : MonoBehaviour
{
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

    public UnityEngine.UI.Button[] tabButtons;
    public UnityEngine.UI.Button nextScreenButton;

    public Animator nextTabButtonAnima;

    Animator[] buttonsAnime;

    int maxSelectable = 0;
    int tabCount = 0;
    int lasDisplayed = 0;

    bool isAnimating = false;

    /// <summary>
    /// The first TabBarNextButtonAnimaBehaviour on the arrow's animator. UpdateSelectedTab polls
    /// its IsReadyForNext.
    /// </summary>
    TabBarNextButtonAnimaBehaviour animaBehaviour;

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

    private bool DisabledInputs
    {
        get { return inputInhibitor.gameObject.activeSelf; }
        set { inputInhibitor.gameObject.SetActive(value); }
    }

    public void InitializeGraphic(int totalTabCount, ITabContext tabContext)
    {
        tabCount = totalTabCount;
        maxSelectable = 1;
        lasDisplayed = 0;
        buttonsAnime = new Animator[tabButtons.Length];


        for (int i = 0; i < tabButtons.Length; i++)
        {
            buttonsAnime[i] = tabButtons[i].GetComponent<Animator>();
            // Only tab 0 is made visible at the start, while only tab 1 is made interactable.
            buttonsAnime[i].SetBool("is_visible", (i < 1));
            tabButtons[i].interactable = (i == 1);
        }
        nextScreenButton.gameObject.SetActive(false);
        if (tabContext is TabGraphicContext)
        {
            TabGraphicContext gData = tabContext as TabGraphicContext;
            TabTitle = gData.tabTitle;
            MissionIndexDescription = gData.missionIndexDesctiption;
        }

        animaBehaviour = nextTabButtonAnima.GetBehaviour<TabBarNextButtonAnimaBehaviour>();
        isAnimating = false;
        DisabledInputs = false;

    }
    public IEnumerator UpdateSelectedTab(int tabIndex, ITabContext tabContext)
    {
        if (isAnimating)
            yield break;

        isAnimating = true;
        DisabledInputs = true;

        maxSelectable = Mathf.Max(maxSelectable, tabIndex + 1);

        if (tabContext is TabGraphicContext)
        {
            TabGraphicContext gData = tabContext as TabGraphicContext;
            TabTitle = gData.tabTitle;
            MissionIndexDescription = gData.missionIndexDesctiption;
        }

        // This runs only when a tab becomes the furthest reached. On the last tab the arrow is
        // hidden if it is visible; otherwise it plays "next".
        if (maxSelectable == tabIndex + 1 && lasDisplayed != tabIndex)
        {
            if (tabIndex + 1 >= tabCount && nextTabButtonAnima.GetBool("is_visible"))
            {
                nextTabButtonAnima.SetBool("is_visible", false);
            }
            else
            {
                nextTabButtonAnima.SetTrigger("next");
            }
            lasDisplayed = tabIndex;
        }

        for (int i = 0; i < tabCount; i++)
        {
            // Tabs up to the furthest are visible. Any tab up to one past it is clickable, except
            // the current one. For example, with progress 2 on tab 1, tabs 0 and 1 are visible and
            // tabs 0 and 2 are interactable.
            buttonsAnime[i].SetBool("is_visible", (i < maxSelectable));
            tabButtons[i].interactable = (i <= maxSelectable && i != tabIndex);
        }

        nextScreenButton.gameObject.SetActive(maxSelectable == tabCount);



        yield return null;

        // Waits one frame, then until the arrow animation reports ready and the stack is idle.
        while (!animaBehaviour.IsReadyForNext || tabStackManager.IsAnimating)
        {
            yield return null;
        }

        isAnimating = false;
        DisabledInputs = false;
    }

}
