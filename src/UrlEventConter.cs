/*
 * Routes web-view events between components through one shared instance: listeners register a
 * delegate per URLEventType, and ExecuteEvent calls each registered delegate with the given args.
 * Listeners sit in a two-level map keyed by event type and then by an integer sub-type. The public
 * methods always use sub-type -1, so every delegate lands in that one list. WebViewMgr registers
 * for CloseWeb, and UrlItemMgr fires CloseWeb when the app pauses or quits.
 */
using System.Collections.Generic;
using UnityEngine;


public enum URLEventType{
	CloseWeb,
    UpdateImgUrl,
}

public class UrlEventConter : MonoBehaviour{
    public delegate void EventDelegate(object[] args);
    /// <summary>
    /// Outer key is the event type, inner key the sub-type; each inner list keeps delegates in the
    /// order they were added, which is the order they are called.
    /// </summary>
    private Dictionary<URLEventType, Dictionary<int, List<EventDelegate>>> eventListeners = new Dictionary<URLEventType, Dictionary<int, List<EventDelegate>>>();
    /// <summary>
    /// Created once with the class and returned by Instance, so every caller shares the same
    /// listener map.
    /// </summary>
    private static UrlEventConter eventDispatcher = new UrlEventConter();

    public static UrlEventConter Instance {
        get {
            return eventDispatcher;
        }
    }
    public void AddEvent(URLEventType eventType, EventDelegate eventDelegate) {
        AddSubEvent(eventType, -1, eventDelegate);
    }

    /// <summary>
    /// Creates the inner map and list on first use; a delegate already in the list is not added
    /// again, so adding the same handler twice still calls it only once per event.
    /// </summary>
    private void AddSubEvent(URLEventType eventType, int subType, EventDelegate eventDelegate) {
        Dictionary<int, List<EventDelegate>> typeDic = null;
        if (eventListeners.TryGetValue(eventType, out typeDic)) {
            List<EventDelegate> subTypeList = null;
            if (!typeDic.TryGetValue(subType, out subTypeList)) {
                subTypeList = new List<EventDelegate>();
                subTypeList.Add(eventDelegate);
                typeDic.Add(subType, subTypeList);
            } else {
                if (!subTypeList.Contains(eventDelegate)) {
                    subTypeList.Add(eventDelegate);
                }
            }
        } else {
            typeDic = new Dictionary<int, List<EventDelegate>>();
            List<EventDelegate> list = new List<EventDelegate>();
            list.Add(eventDelegate);
            typeDic.Add(subType, list);
            eventListeners.Add(eventType, typeDic);
        }
    }
    public void RemoveEvent(URLEventType eventType, EventDelegate eventDelegate) {
        RemoveSubEvent(eventType, -1, eventDelegate);
    }

    /// <summary>
    /// Does nothing when the type or sub-type has no entry; emptied lists and maps stay in place.
    /// </summary>
    private void RemoveSubEvent(URLEventType eventType, int subType, EventDelegate eventDelegate) {
        Dictionary<int, List<EventDelegate>> typeDic = null;
        if (eventListeners.TryGetValue(eventType, out typeDic)) {
            List<EventDelegate> subTypeList = null;
            if (typeDic.TryGetValue(subType, out subTypeList)) {
                subTypeList.Remove(eventDelegate);
            }
        }
    }
    public void ExecuteEvent(URLEventType eventType, params object[] args) {
        ExecuteSubEvent(eventType, -1, args);
    }
    /// <summary>
    /// A negative sub-type, as ExecuteEvent always passes, calls the lists under every sub-type of
    /// the event; a non-negative one calls only that sub-type's list. Null entries are skipped, and
    /// an event with no listeners does nothing.
    /// </summary>
    private void ExecuteSubEvent(URLEventType eventType, int subType, params object[] args) {       
        Dictionary<int, List<EventDelegate>> typeDic = null;
        if (eventListeners.TryGetValue(eventType, out typeDic)) {
            List<EventDelegate> subTypeList = null;
            if (subType < 0) {
                foreach (var k in typeDic) {
                    if (k.Value != null) {
                        foreach (var d in k.Value) {
                            if (d != null) {
                                d(args);
                            }
                        }
                    }
                }
            } else {
                if (typeDic.TryGetValue(subType, out subTypeList)) {
                    foreach (var d in subTypeList) {
                        if (d != null) {
                            d(args);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Drops every listener of every type, so handlers must be added again before they fire.
    /// </summary>
    public void Clear() {
        eventListeners.Clear();
    }
}
