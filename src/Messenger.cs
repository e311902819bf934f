using System;
using System.Collections.Generic;

/// <summary>
/// Message hub for listeners that take one argument; listeners are kept per message name.
/// </summary>
public static class Messenger<T>
{
    private static Dictionary<string, Callback<T>> s_EventTable = new Dictionary<string, Callback<T>>();

    public static void AddListener(string eventType, Callback<T> handler)
    {
        Callback<T> callback;
        s_EventTable.TryGetValue(eventType, out callback);
        s_EventTable[eventType] = callback + handler;
    }

    public static void RemoveListener(string eventType, Callback<T> handler)
    {
        Callback<T> callback;
        if (s_EventTable.TryGetValue(eventType, out callback))
        {
            callback -= handler;
            if (callback == null)
            {
                s_EventTable.Remove(eventType);
            }
            else
            {
                s_EventTable[eventType] = callback;
            }
        }
    }

    public static void Broadcast(string eventType, T arg1)
    {
        Broadcast(eventType, arg1, MessengerMode.REQUIRE_LISTENER);
    }

    /// <summary>
    /// Calls every listener of the message with arg1; with REQUIRE_LISTENER and no listener it throws.
    /// </summary>
    public static void Broadcast(string eventType, T arg1, MessengerMode mode)
    {
        Callback<T> callback;
        if (s_EventTable.TryGetValue(eventType, out callback))
        {
            callback(arg1);
        }
        else if (mode == MessengerMode.REQUIRE_LISTENER)
        {
            throw new InvalidOperationException("Broadcasting message \"" + eventType + "\" but no listener found.");
        }
    }
}
