/*
 * Sits over a popup and passes every pointer enter, exit, down and up it receives on to the
 * hierarchy of defaultInteractionRoot, so the object beneath reacts as if touched directly. Awake
 * wires four EventTrigger entries once, and each entry forwards its event. The press methods track
 * whether the cursor stayed inside between down and up. Up uses that tracked state to send a click
 * when the pointer is released inside, and a plain pointer-up otherwise. IsInteractable gates only
 * the tracking, never the forwarding.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class DeferredPopupClosureOverlay : MonoBehaviour {

    public GameObject defaultInteractionRoot;

    public enum InteractionType
    {
        None,
        Pressed,
        Released,
        Tap
    }

    InteractionType m_CurrentInteraction;
    CursorState m_CurrentCursorState;
    /// <summary>
    /// Guards initInteractions so that a second call does not add a second set of listeners, which
    /// would forward every event twice.
    /// </summary>
    bool m_InteractionInitialized = false;

    enum CursorState
    {
        Unknown,
        Inside,
        Outside
    }

    void Awake()
    {
        IsInteractable = true;
        initInteractions();
    }

    void initInteractions()
    {
        if (m_InteractionInitialized == true)
            return;

        // Needs an EventTrigger on this same GameObject; without one, trigger is null and the Add
        // calls below throw.
        EventTrigger trigger = GetComponent<EventTrigger>();

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerEnter;
        entry.callback.AddListener((data) => { InOut(CursorState.Inside, data); });
        trigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerExit;
        entry.callback.AddListener((data) => { InOut(CursorState.Outside, data); });
        trigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        entry.callback.AddListener((data) => { Down(data); });
        trigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerUp;
        entry.callback.AddListener((data) => { Up(data); });
        trigger.triggers.Add(entry);

        m_InteractionInitialized = true;
    }

    public bool IsInteractable { get; set; }

    #region Event Handling

    void InOut(CursorState cursorState, BaseEventData eventData)
    {
        if (cursorState == CursorState.Outside)
        {
            ExecuteEvents.ExecuteHierarchy(defaultInteractionRoot, eventData, ExecuteEvents.pointerExitHandler);
        }
        else
        {
            ExecuteEvents.ExecuteHierarchy(defaultInteractionRoot, eventData, ExecuteEvents.pointerEnterHandler);
        }

        // The cursor position is only recorded while a press is in progress, so hovering without
        // pressing leaves the state untouched.
        if (IsInteractable && (m_CurrentInteraction == InteractionType.Pressed))
        {
            m_CurrentCursorState = cursorState;
        }
    }

    void Down(BaseEventData eventData)
    {
        ExecuteEvents.ExecuteHierarchy(defaultInteractionRoot, eventData, ExecuteEvents.pointerDownHandler);

        if (!IsInteractable)
            return;

        m_CurrentInteraction = InteractionType.Pressed;
        m_CurrentCursorState = CursorState.Inside;
        Debug.Log("Are we bubbling?");

    }

    void Up(BaseEventData eventData)
    {
        // A press made while not interactable never sets the state, so it stays Unknown from the
        // last reset and the release is forwarded as pointer-up rather than click.
        if (m_CurrentCursorState == CursorState.Inside)
        {
            ExecuteEvents.ExecuteHierarchy(defaultInteractionRoot, eventData, ExecuteEvents.pointerClickHandler);
        }
        else
        {
            ExecuteEvents.ExecuteHierarchy(defaultInteractionRoot, eventData, ExecuteEvents.pointerUpHandler);
        }

        if (!IsInteractable)
            return;

        var result = InteractionType.Released;
        if (m_CurrentCursorState == CursorState.Inside)
            result = InteractionType.Tap;

        // Reset so the next press starts fresh; leaving Inside here would turn a later release
        // without a matching down into a click.
        m_CurrentInteraction = InteractionType.None;
        m_CurrentCursorState = CursorState.Unknown;
        Debug.Log("Are we bubbling? RESULT " + result);
    }

    #endregion
}
