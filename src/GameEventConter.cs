using System.Collections.Generic;

/// <summary>
/// Game event dispatcher keyed by GMEventType, the twin of UrlEventConter. Each listener is
/// registered at most once per type.
/// </summary>
public class GameEventConter {
    public delegate void EventDelegate(object[] args);
    private Dictionary<GMEventType, List<EventDelegate>> eventListeners = new Dictionary<GMEventType, List<EventDelegate>>();
    private static GameEventConter eventDispatcher = new GameEventConter();

    public static GameEventConter Instance {
        get {
            return eventDispatcher;
        }
    }

    /// <summary>
    /// Adding a delegate that is already registered for the type does nothing.
    /// </summary>
    public void AddEvent(GMEventType eventType, EventDelegate eventDelegate) {
        List<EventDelegate> list = null;
        if (!eventListeners.TryGetValue(eventType, out list)) {
            list = new List<EventDelegate>();
            eventListeners.Add(eventType, list);
        }
        if (!list.Contains(eventDelegate)) {
            list.Add(eventDelegate);
        }
    }

    /// <summary>
    /// Runs over a copy of the list, so listeners may add or remove listeners while it runs; those
    /// take effect from the next call.
    /// </summary>
    public void ExecuteEvent(GMEventType eventType, params object[] args) {
        List<EventDelegate> list = null;
        if (eventListeners.TryGetValue(eventType, out list)) {
            foreach (var d in list.ToArray()) {
                if (d != null) {
                    d(args);
                }
            }
        }
    }

    //移除该类型的全部监听
    public void RemoveEventAll(GMEventType eventType) {
        eventListeners.Remove(eventType);
    }
}
