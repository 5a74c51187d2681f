// Stand-in for Unity's event system (UnityEngine.EventSystems): event triggers, pointer data and
// the raycast that lists what lies under a pointer.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType { PointerDown, PointerUp, BeginDrag, Drag, EndDrag }

	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent
		{
			List<Action<BaseEventData>> calls = new List<Action<BaseEventData>> ();

			public void AddListener (Action<BaseEventData> call) => calls.Add (call);

			public void Invoke (BaseEventData eventData)
			{
				foreach (Action<BaseEventData> call in calls) {
					call (eventData);
				}
			}
		}

		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent ();
		}

		public List<Entry> triggers { get; } = new List<Entry> ();

		/// What the event system does when a pointer event reaches this object.
		public void Execute (EventTriggerType id, BaseEventData eventData)
		{
			foreach (Entry entry in triggers.ToArray ()) {
				if (entry.eventID == id) {
					entry.callback.Invoke (eventData);
				}
			}
		}
	}

	public class EventSystem
	{
		public static EventSystem current = new EventSystem ();

		/// The active objects whose rect, centred on their position, holds the pointer.
		public void RaycastAll (PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			foreach (GameObject g in GameObject.all) {
				Rect r = ((RectTransform)g.transform).rect;
				Vector3 p = g.transform.position;
				if (g.activeInHierarchy && Math.Abs (eventData.position.x - p.x) < r.width / 2 && Math.Abs (eventData.position.y - p.y) < r.height / 2) {
					raycastResults.Add (new RaycastResult { gameObject = g });
				}
			}
		}
	}
}
