/*
 * Holds a stack of LazySection pages under stackRect, with actualIndex marking the one displayed.
 * Pushes and jumps switch pages through a timed coroutine whose running count drives IsAnimating,
 * while pops and SetRootPage switch at once. Pages get their hooks in order: OnWillDisappear on
 * the page left by a push, OnBack then DisposeSection on a popped page, OnRestore on the page it
 * uncovers, and OnIsShown once a page settles as current.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StackPageNavigationManager : MonoBehaviour
{
    public RectTransform stackRect;
    public float transitionDuration = .3f;

    [SerializeField]
    ABGameplaySharedGraphic sharedGraphic;

    private List<LazySection> stack = new List<LazySection>();
    /// <summary>
    /// A value of -1 means no page; ActualPage gives null for any index outside the list.
    /// </summary>
    private int actualIndex = -1;
    private int runningTransitions;

    public ABGameplaySharedGraphic SharedGraphic
    {
        get
        {
            return sharedGraphic;
        }
        set
        {
            if (value != null)
            {
                sharedGraphic = value;
            }
        }
    }

    public LazySection ActualPage
    {
        get
        {
            if (actualIndex >= 0 && actualIndex < stack.Count)
            {
                return stack[actualIndex];
            }
            return null;
        }
    }

    public int StackSize
    {
        get { return stack.Count; }
    }

    public bool IsAnimating
    {
        get { return runningTransitions > 0; }
    }

    void Awake()
    {
        // The pages the view already holds under stackRect start the stack; the last one is displayed.
        if (stackRect != null)
        {
            foreach (Transform child in stackRect)
            {
                LazySection page = child.GetComponent<LazySection>();
                if (page != null)
                {
                    if (page.stackManager == null)
                    {
                        page.stackManager = this;
                    }
                    stack.Add(page);
                }
            }
        }
        // With no page children, or no stackRect, this stays -1 until a page is set or pushed.
        actualIndex = stack.Count - 1;
    }

    public LazySection InstantiateSection(LazySection sectionPrefab)
    {
        // SetParent alone leaves scale and position as they were, so both are reset after it; the
        // page is not yet initialized or on the stack.
        LazySection instance = Instantiate(sectionPrefab);
        instance.transform.SetParent(stackRect);
        instance.transform.localScale = Vector3.one;
        instance.transform.localPosition = Vector3.zero;
        instance.stackManager = this;
        return instance;
    }

    public void InstantiateAndPushPage(LazySection sectionPrefab)
    {
        LazySection instance = InstantiateSection(sectionPrefab);
        instance.InitializeSection();
        PushPage(instance);
    }

    public void SetRootPage(LazySection section)
    {
        // Every other page is destroyed; the new root is spared if it was already in the stack,
        // and it is shown with no transition.
        foreach (LazySection page in stack)
        {
            if (page != null && page != section)
            {
                Destroy(page.gameObject);
            }
        }
        stack.Clear();

        stack.Add(section);
        actualIndex = 0;
        section.gameObject.SetActive(true);
        section.OnIsShown();
    }

    public void PushPage(LazySection section)
    {
        LazySection previous = ActualPage;
        if (previous != null)
        {
            previous.OnWillDisappear(section);
        }

        section.gameObject.SetActive(true);
        stack.Add(section);
        actualIndex = stack.Count - 1;

        // Example: with stack [A], pushing B gives A OnWillDisappear(B), makes B index 1,
        // deactivates A, and gives B OnIsShown transitionDuration seconds later.
        StartCoroutine(transition(previous, section));
    }

    // Pops the displayed page; the root page (nothing beneath it) is never popped.
    public void PopPage()
    {
        LazySection popped = ActualPage;
        if (popped == null || actualIndex == 0 || !popped.CanPerformBack())
        {
            return;
        }

        popped.OnBack();
        popped.DisposeSection();
        // This removes the page at actualIndex, which after JumpToPage need not be the top; any
        // pages above it stay.
        stack.RemoveAt(actualIndex);
        Destroy(popped.gameObject);

        actualIndex--;
        LazySection restored = ActualPage;
        // The uncovered page gets OnRestore with the removed page, but no OnIsShown.
        restored.gameObject.SetActive(true);
        restored.OnRestore(popped);
    }

    public void PopPageRange(int count)
    {
        // Stops having effect at the root or at a page refusing back; a count of 0 or less pops
        // nothing.
        for (int i = 0; i < count; i++)
        {
            PopPage();
        }
    }

    public void JumpToPage(int index)
    {
        LazySection previous = ActualPage;
        // The leaving page gets no OnWillDisappear, and no page is removed or reordered.
        LazySection section = stack[index];

        section.gameObject.SetActive(true);
        actualIndex = index;

        StartCoroutine(transition(previous, section));
    }

    // Hides the page that leaves (it takes no more taps), keeps IsAnimating true for the transition,
    // then the page is shown.
    IEnumerator transition(LazySection previous, LazySection section)
    {
        runningTransitions++;
        if (previous != null && previous != section)
        {
            previous.gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(transitionDuration);
        runningTransitions--;
        // If a later push or jump changed the current page during the wait, this page is not
        // notified.
        if (section == ActualPage)
        {
            section.OnIsShown();
        }
    }

    public void DEV_PrintStack()
    {
        string names = string.Empty;
        for (int i = 0; i < stack.Count; i++)
        {
            names += (i > 0 ? ", " : string.Empty) + stack[i].name;
        }
        Debug.Log("Stack (" + stack.Count + "): " + names);
    }
}
