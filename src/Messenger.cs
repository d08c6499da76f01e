using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

/// <summary>
/// String-keyed event hub. A broadcast reaches every handler added under that name, in the order
/// added; the handlers are those of the moment the broadcast starts, so a handler may add or remove
/// handlers (itself included) while it runs. Removing a handler that is not there does nothing.
/// </summary>
public static class Messenger {
	private static Dictionary<string, Callback> m_event_table = new Dictionary<string, Callback>();

	public static void AddListener(string event_type, Callback handler) {
		m_event_table.TryGetValue(event_type, out Callback t_handlers);
		m_event_table[event_type] = t_handlers + handler;
	}

	public static void RemoveListener(string event_type, Callback handler) {
		if (m_event_table.TryGetValue(event_type, out Callback t_handlers)) {
			m_event_table[event_type] = t_handlers - handler;
		}
	}

	public static void Broadcast(string event_type) {
		if (m_event_table.TryGetValue(event_type, out Callback t_handlers) && t_handlers != null) {
			t_handlers();
		}
	}
}

public static class Messenger<T> {
	private static Dictionary<string, Callback<T>> m_event_table = new Dictionary<string, Callback<T>>();

	public static void AddListener(string event_type, Callback<T> handler) {
		m_event_table.TryGetValue(event_type, out Callback<T> t_handlers);
		m_event_table[event_type] = t_handlers + handler;
	}

	public static void RemoveListener(string event_type, Callback<T> handler) {
		if (m_event_table.TryGetValue(event_type, out Callback<T> t_handlers)) {
			m_event_table[event_type] = t_handlers - handler;
		}
	}

	public static void Broadcast(string event_type, T arg1) {
		if (m_event_table.TryGetValue(event_type, out Callback<T> t_handlers) && t_handlers != null) {
			t_handlers(arg1);
		}
	}
}

public static class Messenger<T, U> {
	private static Dictionary<string, Callback<T, U>> m_event_table = new Dictionary<string, Callback<T, U>>();

	public static void AddListener(string event_type, Callback<T, U> handler) {
		m_event_table.TryGetValue(event_type, out Callback<T, U> t_handlers);
		m_event_table[event_type] = t_handlers + handler;
	}

	public static void RemoveListener(string event_type, Callback<T, U> handler) {
		if (m_event_table.TryGetValue(event_type, out Callback<T, U> t_handlers)) {
			m_event_table[event_type] = t_handlers - handler;
		}
	}

	public static void Broadcast(string event_type, T arg1, U arg2) {
		if (m_event_table.TryGetValue(event_type, out Callback<T, U> t_handlers) && t_handlers != null) {
			t_handlers(arg1, arg2);
		}
	}
}

/// <summary>
/// Nothing broadcasts with three arguments, so this one has no Broadcast.
/// </summary>
public static class Messenger<T, U, V> {
	private static Dictionary<string, Callback<T, U, V>> m_event_table = new Dictionary<string, Callback<T, U, V>>();

	public static void AddListener(string event_type, Callback<T, U, V> handler) {
		m_event_table.TryGetValue(event_type, out Callback<T, U, V> t_handlers);
		m_event_table[event_type] = t_handlers + handler;
	}

	public static void RemoveListener(string event_type, Callback<T, U, V> handler) {
		if (m_event_table.TryGetValue(event_type, out Callback<T, U, V> t_handlers)) {
			m_event_table[event_type] = t_handlers - handler;
		}
	}
}
