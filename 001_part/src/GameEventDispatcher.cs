/*
 * Static publish-subscribe hub: listeners are kept per tag string and called in registration order
 * when an event with that tag is dispatched. Removals requested while any dispatch is running are
 * queued in cacheRemove and applied when the outermost dispatch finishes, so no list is changed
 * mid-loop.
 */
using System.Collections.Generic;

public class GameEventDispatcher
{
    private static List<KeyValuePair<string, OnGameEvent>> cacheRemove = new List<KeyValuePair<string, OnGameEvent>>();
    private static Dictionary<string, List<OnGameEvent>> events = new Dictionary<string, List<OnGameEvent>>();
    private static bool isDispatching = false;

    /// <summary>
    /// Creates the tag's list on demand and skips a delegate already present, so each listener runs
    /// at most once per dispatch.
    /// </summary>
    public static void addListener(string tag, OnGameEvent evt)
    {
        if (!events.ContainsKey(tag))
        {
            events.Add(tag, new List<OnGameEvent>());
        }
        if (!events[tag].Contains(evt))
        {
            events[tag].Add(evt);
        }
    }

    public static void dispatcherEvent(object sender, GameEvent evt)
    {
        if (evt != null)
        {
            // Restoring the saved flag lets nested dispatches made from listeners unwind
            // correctly, so only the outermost call flushes queued removals.
            bool wasDispatching = isDispatching;
            isDispatching = true;
            if (events.ContainsKey(evt.Tag))
            {
                List<OnGameEvent> list = events[evt.Tag];
                // Count is taken before the loop, so listeners added to this tag during dispatch
                // are not called in this pass.
                int count = list.Count;
                for (int i = 0; i < count; i++)
                {
                    OnGameEvent event2 = list[i];
                    if (event2 != null)
                    {
                        event2(sender, evt);
                    }
                }
            }
            if (!wasDispatching && cacheRemove.Count > 0)
            {
                foreach (KeyValuePair<string, OnGameEvent> pair in cacheRemove)
                {
                    if (events.ContainsKey(pair.Key))
                    {
                        events[pair.Key].Remove(pair.Value);
                    }
                    if (events.ContainsKey(pair.Key))
                    {
                        events[pair.Key].Remove(pair.Value);
                    }
                }
                cacheRemove.Clear();
            }
            isDispatching = wasDispatching;
        }
    }

    /// <summary>
    /// During dispatch the listener stays in the list until the flush, so it may still be called
    /// later in the current pass.
    /// </summary>
    public static void removeListener(string tag, OnGameEvent evt)
    {
        if (isDispatching)
        {
            cacheRemove.Add(new KeyValuePair<string, OnGameEvent>(tag, evt));
        }
        else if (events.ContainsKey(tag) && events[tag].Contains(evt))
        {
            events[tag].Remove(evt);
        }
    }
}
