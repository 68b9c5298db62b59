// Stand-in for the broadcast-messenger script that the game uses: listeners by message name, with
// no argument, one or two. A broadcast that no one listens to does nothing.
using System;
using System.Collections.Generic;

public static class Messenger {

	private static Dictionary<string, Action> m_listeners = new Dictionary<string, Action>();

	public static void AddListener(string message, Action listener) { m_listeners[message] = m_listeners.GetValueOrDefault(message) + listener; }

	public static void RemoveListener(string message, Action listener) { m_listeners[message] = m_listeners.GetValueOrDefault(message) - listener; }

	public static void Broadcast(string message) { m_listeners.GetValueOrDefault(message)?.Invoke(); }
}

public static class Messenger<T> {

	private static Dictionary<string, Action<T>> m_listeners = new Dictionary<string, Action<T>>();

	public static void AddListener(string message, Action<T> listener) { m_listeners[message] = m_listeners.GetValueOrDefault(message) + listener; }

	public static void RemoveListener(string message, Action<T> listener) { m_listeners[message] = m_listeners.GetValueOrDefault(message) - listener; }

	public static void Broadcast(string message, T arg) { m_listeners.GetValueOrDefault(message)?.Invoke(arg); }
}

public static class Messenger<T, U> {

	private static Dictionary<string, Action<T, U>> m_listeners = new Dictionary<string, Action<T, U>>();

	public static void AddListener(string message, Action<T, U> listener) { m_listeners[message] = m_listeners.GetValueOrDefault(message) + listener; }

	public static void RemoveListener(string message, Action<T, U> listener) { m_listeners[message] = m_listeners.GetValueOrDefault(message) - listener; }

	public static void Broadcast(string message, T arg1, U arg2) { m_listeners.GetValueOrDefault(message)?.Invoke(arg1, arg2); }
}
