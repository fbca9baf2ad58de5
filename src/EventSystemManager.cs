/*
 * Keeps an ordered list of listener delegates for each event id string. Execute calls every
 * listener registered under an id, in order, and passes each one the same Dbase record.
 */
using Swift.Lib;
using System.Collections.Generic;

public class EventSystemManager
{
	public delegate void EventListener(Dbase db);

	public static EventSystemManager Instance = new EventSystemManager();
	Dictionary<string, List<EventListener>> listeners = new Dictionary<string, List<EventListener>>();

	public EventSystemManager()
	{

	}

	public void AddListener(string eventId, EventListener action)
	{
		List<EventListener> list = null;
		if (listeners.TryGetValue(eventId, out list))
		{
			// Removing before adding stores each delegate only once per event, and re-adding a
			// delegate moves it to the end of the call order.
			list.Remove(action);
			list.Add(action);
		}
		else
		{
			list = new List<EventListener>();
			list.Add(action);
			listeners[eventId] = list;
		}
	}
	public void RemoveListener(string eventId, EventListener action)
	{
		List<EventListener> list = null;
		if (listeners.TryGetValue(eventId, out list))
		{
			list.Remove(action);
			if (list.Count == 0)
			{
				// Emptied lists are dropped, so an id whose last listener is removed has no entry
				// at all.
				listeners.Remove(eventId);
			}
		}
	}

	public void Execute(string eventId, Dbase db = null)
	{
		List<EventListener> list = null;
		if (listeners.TryGetValue(eventId, out list))
		{
			list = new List<EventListener>(list);
			for (int i = 0; i < list.Count; i ++)
			{
				EventListener func = list[i];
				// Null entries are skipped instead of stopping the whole dispatch.
				if (func == null)
				{
					continue;
				}
				func(db);
			}
		}
	}
	
}
