/*
 * Uses reflection to read a component's private Events property, an EventHandlerList, and to take
 * an event's key from a non-public static field named eventName. It then returns the delegate
 * stored under that key, as one combined delegate, as an array of its handlers, or as strongly
 * typed Action delegates.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Reflection.Emit;

namespace LorraLin.Common.Utils
{
    public static class DelegUtils
    {
        public static Delegate GetEventHandler(object from, string eventName)
        {
            // The runtime type of the object is used here, while the generic overloads below look
            // up members on T.
            Type type = from.GetType();
            EventHandlerList events = (EventHandlerList)type.GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(from, null);
            object eventKey = type.GetField(eventName, BindingFlags.NonPublic | BindingFlags.Static).GetValue(from);
            return events[eventKey];
        }

        public static Delegate[] GetEventHandlers<T>(T from, string eventName)
        {
            Type type = typeof(T);
            EventHandlerList events = (EventHandlerList)type.GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(from, null);
            object eventKey = type.GetField(eventName, BindingFlags.NonPublic | BindingFlags.Static).GetValue(from);
            // EventHandlerList returns null for a key with no handlers, so calling
            // GetInvocationList then throws.
            return events[eventKey].GetInvocationList();
        }

        public static Action<T1, T2>[] GetEventHandlersAsAction<T, T1, T2>(T from, string eventName)
        {
            Type type = typeof(T);
            EventHandlerList events = (EventHandlerList)type.GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(from, null);
            object eventKey = type.GetField(eventName, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var invocationList = events[eventKey].GetInvocationList();
            var actions = new Action<T1, T2>[invocationList.Length];
            int i = 0;
            foreach (var del in invocationList)
            {
                // Each handler's method is rebound to its own target, so the method must match
                // Action<T1, T2>.
                var action = (Action<T1, T2>)Delegate.CreateDelegate(typeof(Action<T1, T2>), del.Target, del.Method);
                actions[i++] = action;
            }
            return actions;
        }

    }
}
