using System;
using System.Collections.Generic;

/// <summary>
/// One shared event of each type, created on first request.
/// </summary>
public class EventService
{
    public static EventService Instance { get; } = new EventService();

    private Dictionary<Type, object> events = new Dictionary<Type, object>();

    public T GetEvent<T>() where T : new()
    {
        object e;
        if (!events.TryGetValue(typeof(T), out e))
        {
            e = new T();
            events[typeof(T)] = e;
        }
        return (T)e;
    }
}

public class GameEvent
{
    private List<Action> handlers = new List<Action>();

    public void Subscribe(Action handler)
    {
        handlers.Add(handler);
    }

    public void Unsubscribe(Action handler)
    {
        handlers.Remove(handler);
    }

    /// <summary>
    /// Calls a copy of the list, so a handler may unsubscribe while it runs.
    /// </summary>
    public void Publish()
    {
        foreach (Action handler in handlers.ToArray())
        {
            handler();
        }
    }
}

public class GameEvent<T>
{
    private List<Action<T>> handlers = new List<Action<T>>();

    public void Subscribe(Action<T> handler)
    {
        handlers.Add(handler);
    }

    public void Unsubscribe(Action<T> handler)
    {
        handlers.Remove(handler);
    }

    public void Publish(T arg)
    {
        foreach (Action<T> handler in handlers.ToArray())
        {
            handler(arg);
        }
    }
}
