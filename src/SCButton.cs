/*
 * A pointer-driven button that reports its visual state to an Animator through the integer
 * parameter "BS" instead of using Selectable transitions. A press inside sets PRESSED; dragging
 * out and back while held switches between IDLE and PRESSED; releasing inside calls
 * onValidPointerUp, which by default returns to IDLE and invokes onClick. When
 * notInteractableAsDisabled is set, turning interactability off saves the current state and shows
 * DISABLED, and turning it back on restores the saved state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;
/// <summary>
/// Extension of the UI Button Component, adding an animator controlled animation.
/// </summary>
public class SCButton : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler, IPointerDownHandler, IPointerUpHandler, IMoveHandler, ISelectHandler, IDeselectHandler
{
	/// <summary>
	/// Values written to the animator parameter; DISABLED has no initializer, so it is 0.
	/// </summary>
	protected struct AnimatorButtonState
	{
		public static readonly int DISABLED;
		public static readonly int IDLE = 1;
		public static readonly int PRESSED = 2;
		public static readonly int ACTIVE = 3;
	}
	public enum InteractionType
	{
		None,
		Pressed,
		Released,
		Tap
	}
	protected enum CursorState
	{
		Unknown,
		Inside,
		Outside
	}
	public Animator buttonAnimator;
	private int currentState;
	public bool notInteractableAsDisabled;
	/// <summary>
	/// Animator state saved when the button becomes non-interactable and restored when it becomes
	/// interactable again.
	/// </summary>
	private int lastInteractableState;
	private readonly int animaBSParam = Animator.StringToHash("BS");
	protected SCButton.InteractionType currentInteraction;
	protected SCButton.CursorState currentCursorState;
	[SerializeField]
	private bool _interactable = true;
	[SerializeField, FormerlySerializedAs("onClick")]
	private Button.ButtonClickedEvent m_OnClick = new Button.ButtonClickedEvent();
	/// <summary>
	/// The setter caches the state and forwards it to the animator only if one is assigned, so the
	/// getter works without an animator.
	/// </summary>
	protected int BS
	{
		get
		{
			return this.currentState;
		}
		set
		{
			this.currentState = value;
			if (this.buttonAnimator != null)
			{
				this.buttonAnimator.SetInteger(this.animaBSParam, this.currentState);
			}
		}
	}
	public SCButton.InteractionType CurrentInteraction
	{
		get
		{
			return this.currentInteraction;
		}
	}
	public bool IsInteractable
	{
		get
		{
			return this._interactable;
		}
		set
		{
			// Only an actual change is handled. Without notInteractableAsDisabled, interactability
			// only gates input and leaves the animation state as it is.
			if (this._interactable != value)
			{
				this._interactable = value;
				if (!this._interactable && this.notInteractableAsDisabled)
				{
					this.lastInteractableState = this.BS;
					this.BS = SCButton.AnimatorButtonState.DISABLED;
				}
				else if (this._interactable && this.notInteractableAsDisabled)
				{
					this.BS = this.lastInteractableState;
				}
			}
		}
	}
	public Button.ButtonClickedEvent onClick
	{
		get
		{
			return this.m_OnClick;
		}
		set
		{
			this.m_OnClick = value;
		}
	}
	/// <summary>
	/// Clears any press left over from before the object was disabled and starts from IDLE.
	/// </summary>
	protected virtual void OnEnable()
	{
		this.currentInteraction = SCButton.InteractionType.None;
		this.currentCursorState = SCButton.CursorState.Unknown;
		this.BS = SCButton.AnimatorButtonState.IDLE;
	}
	public void OnMove(AxisEventData eventData)
	{
	}
	public void OnPointerDown(PointerEventData eventData)
	{
		if (!this.IsInteractable)
		{
			return;
		}
		this.currentInteraction = SCButton.InteractionType.Pressed;
		this.currentCursorState = SCButton.CursorState.Inside;
		this.BS = SCButton.AnimatorButtonState.PRESSED;
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		// A release with no accepted press before it is ignored.
		if (!this.IsInteractable || this.currentInteraction == SCButton.InteractionType.None)
		{
			return;
		}
		// The click fires only when the pointer is released inside. Releasing outside after
		// dragging away cancels the click but still clears the press state.
		if (this.currentCursorState == SCButton.CursorState.Inside)
		{
			this.onValidPointerUp();
		}
		this.currentInteraction = SCButton.InteractionType.None;
		this.currentCursorState = SCButton.CursorState.Unknown;
	}
	protected virtual void onValidPointerUp()
	{
		this.BS = SCButton.AnimatorButtonState.IDLE;
		this.m_OnClick.Invoke();
	}
	public void OnPointerEnter(PointerEventData eventData)
	{
		// Enter and exit matter only while a press is held.
		if (this.IsInteractable && this.currentInteraction == SCButton.InteractionType.Pressed)
		{
			this.currentCursorState = SCButton.CursorState.Inside;
			this.onPerimeterCrossed();
		}
	}
	public void OnPointerExit(PointerEventData eventData)
	{
		if (this.IsInteractable && this.currentInteraction == SCButton.InteractionType.Pressed)
		{
			this.currentCursorState = SCButton.CursorState.Outside;
			this.onPerimeterCrossed();
		}
	}
	protected virtual void onPerimeterCrossed()
	{
		this.BS = ((this.currentCursorState == SCButton.CursorState.Inside) ? SCButton.AnimatorButtonState.PRESSED : SCButton.AnimatorButtonState.IDLE);
	}
	public void OnSelect(BaseEventData eventData)
	{
	}
	public void OnDeselect(BaseEventData eventData)
	{
	}
}
