// Stand-in for the Google Analytics plug-in (GoogleAnalyticsV3 and its hit builders): the tracker
// living in the scene prints one line per hit, with its fields and custom dimensions, instead of
// sending it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Setters store hit fields and return the builder for chaining, with a repeated dimension index
/// keeping its last value; getInstance returns the tracker whose Awake ran last, or null before any
/// has run.
/// </summary>
public class GoogleAnalyticsV3 : MonoBehaviour
{
    static GoogleAnalyticsV3 instance;

    public static GoogleAnalyticsV3 getInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    public void LogScreen(AppViewHitBuilder builder)
    {
        Console.WriteLine("analytics: screen " + builder.screenName + builder.Dimensions());
    }

    public void LogEvent(EventHitBuilder builder)
    {
        Console.WriteLine(string.Format("analytics: event {0}/{1}/{2} value {3}{4}", builder.category, builder.action,
            builder.label, builder.value, builder.Dimensions()));
    }
}

public class HitBuilder<T> where T : HitBuilder<T>
{
    SortedDictionary<int, string> dimensions = new SortedDictionary<int, string>();

    public T SetCustomDimension(int index, string value)
    {
        dimensions[index] = value;
        return (T)this;
    }

    internal string Dimensions()
    {
        return string.Concat(dimensions.Select(d => string.Format(" dimension{0}={1}", d.Key, d.Value)));
    }
}

public class AppViewHitBuilder : HitBuilder<AppViewHitBuilder>
{
    internal string screenName;

    public AppViewHitBuilder SetScreenName(string name)
    {
        screenName = name;
        return this;
    }
}

public class EventHitBuilder : HitBuilder<EventHitBuilder>
{
    internal string category, action, label;
    internal long value;

    public EventHitBuilder SetEventCategory(string category)
    {
        this.category = category;
        return this;
    }

    public EventHitBuilder SetEventAction(string action)
    {
        this.action = action;
        return this;
    }

    public EventHitBuilder SetEventLabel(string label)
    {
        this.label = label;
        return this;
    }

    public EventHitBuilder SetEventValue(long value)
    {
        this.value = value;
        return this;
    }
}
