using System.Collections.Generic;

/// <summary>
/// A value's changes over time, kept in time order.
/// </summary>
public class ValueChangeTracker<T>
{
    private readonly T initialValue;
    private readonly List<KeyValuePair<float, T>> changes = new List<KeyValuePair<float, T>>();

    public ValueChangeTracker(T initialValue)
    {
        this.initialValue = initialValue;
    }

    /// <summary>
    /// A change rewrites history from its time on: changes recorded after it (left from before a
    /// rewind) are dropped.
    /// </summary>
    public void AddChange(float time, T value)
    {
        RemoveToTime(time);
        changes.Add(new KeyValuePair<float, T>(time, value));
    }

    /// <summary>
    /// The value of the last change at or before time, else the initial value.
    /// </summary>
    public T GetValue(float time)
    {
        for (int i = changes.Count - 1; i >= 0; i--)
        {
            if (changes[i].Key <= time)
            {
                return changes[i].Value;
            }
        }
        return initialValue;
    }

    /// <summary>
    /// Drops the changes recorded after time.
    /// </summary>
    public void RemoveToTime(float time)
    {
        changes.RemoveAll(change => change.Key > time);
    }
}
