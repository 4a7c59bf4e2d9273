// Stand-in of Unity (not the engine): UnityEvent, the event system's handlers and the UI components
// (UnityEngine.UI, TMPro). Buttons and toggles react to the pointer events the player delivers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>A call set in a view: target, method and an optional fixed argument.</summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public bool hasArgument;
		public object argument;

		internal void Invoke(object dynamicArgument, bool hasDynamic)
		{
			if (target == null) return;
			var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (hasArgument || hasDynamic ? 1 : 0))
				?? target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).First(m => m.Name == methodName && m.GetParameters().Length == 0);
			try { method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { hasArgument ? argument : dynamicArgument }); }
			catch (TargetInvocationException e) { PlayerLoop.LogException(e.InnerException); }
		}
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		/// <summary>
		/// Listeners can only be added in this stub; Unity's UnityEvent also offers RemoveListener
		/// and RemoveAllListeners.
		/// </summary>
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke()
		{
			foreach (var call in m_PersistentCalls.ToList()) call.Invoke(null, false);
			foreach (var listener in listeners.ToList()) listener();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg0)
		{
			foreach (var call in m_PersistentCalls.ToList()) call.Invoke(arg0, true);
			foreach (var listener in listeners.ToList()) listener(arg0);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }
	public class PointerEventData : BaseEventData { public Vector2 position; }
	public class AxisEventData : BaseEventData { }

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Start() { }
		protected virtual void OnDestroy() { }
	}

	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

	public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
	{
		[Serializable] public class TriggerEvent : Events.UnityEvent<BaseEventData> { }

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (var entry in triggers.ToList())
				if (entry.eventID == id) entry.callback.Invoke(eventData);
		}
		public void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
		public void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
		public void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
		public void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
		public void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static readonly EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, d) => h.OnPointerEnter(d as PointerEventData);
		public static readonly EventFunction<IPointerExitHandler> pointerExitHandler = (h, d) => h.OnPointerExit(d as PointerEventData);
		public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, d) => h.OnPointerDown(d as PointerEventData);
		public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, d) => h.OnPointerUp(d as PointerEventData);
		public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick(d as PointerEventData);

		/// <summary>Sends the event to the handlers of the object; true when it had any.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			var handlers = target.components.Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>().ToList();
			foreach (var handler in handlers)
			{
				try { functor(handler, eventData); }
				catch (Exception e) { PlayerLoop.LogException(e); }
			}
			return handlers.Count > 0;
		}

		/// <summary>Sends the event to the first object, from root up its parents, that handles it; returns that object.</summary>
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			for (var t = root == null ? null : root.transform; t != null; t = t.parent)
				if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
			return null;
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Image : Graphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite;
		/// <summary>
		/// A plain field in this stub, not clamped; Unity's fillAmount property clamps what is set
		/// to between 0 and 1.
		/// </summary>
		public float fillAmount = 1f;
		public Type type;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>
		/// Only the interactable field is checked here; Unity's Button also ignores clicks of any
		/// but the left button and when a parent CanvasGroup blocks interaction.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData)
		{
			if (isActiveAndEnabled && interactable) onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : Events.UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool m_IsOn;

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			// As with Button, Unity's Toggle also ignores clicks of any but the left button and
			// when a parent CanvasGroup blocks interaction; this stub checks only the interactable
			// field.
			if (isActiveAndEnabled && interactable) isOn = !isOn;
		}
	}

	public class ScrollRect : UIBehaviour
	{
		/// <summary>
		/// A plain field in this stub: setting it moves no content, whereas Unity's property
		/// scrolls the content to that position.
		/// </summary>
		public float verticalNormalizedPosition = 1f;
	}

	public class CanvasScaler : UIBehaviour
	{
		public float matchWidthOrHeight;
	}

	public class LayoutElement : UIBehaviour
	{
		public float preferredWidth = -1, preferredHeight = -1;
	}

	public class VerticalLayoutGroup : UIBehaviour
	{
		public float spacing;
	}
}

namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.UI.Graphic
	{
		public string text = "";
		public UnityEngine.Vector4 margin;
	}
}
