// Stand-in for NGUI (a Unity UI package): a plain version that lets the game's code run.
using System;
using System.Collections.Generic;

/// <summary>
/// A growable array whose filled part is buffer[0..size).
/// </summary>
public class BetterList<T>
{
    public T[] buffer;
    public int size = 0;

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length)
        {
            T[] grown = new T[buffer == null ? 32 : Math.Max(buffer.Length << 1, 32)];
            if (buffer != null && size > 0)
            {
                Array.Copy(buffer, grown, size);
            }
            buffer = grown;
        }
        buffer[size++] = item;
    }

    public void Clear()
    {
        size = 0;
    }

    public bool Contains(T item)
    {
        return IndexOf(item) >= 0;
    }

    public int IndexOf(T item)
    {
        if (buffer == null)
        {
            return -1;
        }
        EqualityComparer<T> cmp = EqualityComparer<T>.Default;
        for (int i = 0; i < size; ++i)
        {
            if (cmp.Equals(buffer[i], item))
            {
                return i;
            }
        }
        return -1;
    }
}
