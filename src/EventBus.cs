using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Static type-keyed publish/subscribe hub; subscriptions live until removed or their target is
/// destroyed.
/// </summary>
public class EventBus
{
    public const bool DEBUG_MODE = false;

    // holds all existing topics/subscriptions
    private static Dictionary<System.Type, System.Collections.IList> _topics = new Dictionary<System.Type, System.Collections.IList>();

    /// <summary>
    /// Publish a version of this message to its topic queue
    /// </summary>
    /// <param name="published_event">the event being published</param>
    public static void Publish<T>(T published_event)
    {
        System.Type t = typeof(T);
        if (_topics.ContainsKey(t))
        {
            // Iterates over a copy so handlers may subscribe or unsubscribe during publish without
            // breaking the loop.
            var topic = new List<Subscription<T>>(_topics[t].Cast<Subscription<T>>());

            List<Subscription<T>> nullSubscriptions = new List<Subscription<T>>();
            foreach (Subscription<T> sub in topic)
            {
                // Equals(null) catches destroyed Unity objects, which are not C# null but compare
                // equal to null.
                if (sub.callback.Target == null || sub.callback.Target.Equals(null)) //Unity returned null so take care of it here
                {
                    nullSubscriptions.Add(sub);
                }
                else
                {
                    sub.callback(published_event);
                }
            }

            // Dead subscriptions are removed after the loop, since the copy is being iterated.
            foreach (Subscription<T> sub in nullSubscriptions)
            {
                Unsubscribe(sub);
            }
        }

        return;
    }

    /// <summary>
    /// Subscribes to a given event publication. The subscriber must provide a callback to execute when the topic is published.
    /// </summary>
    public static Subscription<T> Subscribe<T>(Action<T> callback) 
    {
        System.Type t = typeof(T);
        // create subscription
        Subscription<T> subscription = new Subscription<T>(callback);

        // Check if there exists a topic associated with this message. If not construct the topic. 
        if (!_topics.ContainsKey(t))
        {
            // Each topic list holds only Subscription<T> of its own T, which the Cast in Publish
            // relies on.
            _topics[t] = new List<Subscription<T>>();
        }
        _topics[t].Add(subscription);
        return subscription;
    }

    public static void Unsubscribe<T>(Subscription<T> subscription)
    {
        System.Type t = typeof(T);
        if (_topics.ContainsKey(t) && _topics[t].Count > 0)
        {
            _topics[t].Remove(subscription);
        }
        return;
    }
}

/// <summary>
/// Handle returned by Subscribe and needed to unsubscribe.
/// </summary>
public class Subscription<T>
{
    public Action<T> callback { get; private set; }

    public Subscription(Action<T> _callback) {
        callback = _callback;
    }

    //Monobehaviours don't get destructors
    ~Subscription()
    {
        EventBus.Unsubscribe<T>(this);
    }
}
