using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Gives a random order for Array.Sort: each value draws one random key, so the results stay
/// consistent within a sort and equal values compare equal.
/// </summary>
public class RandomComparer : IComparer
{
    private static Random rdm = new Random();
    private readonly Dictionary<object, int> keys = new Dictionary<object, int>();

    public int Compare(object x, object y)
    {
        return Key(x).CompareTo(Key(y));
    }

    private int Key(object value)
    {
        int key;
        if (!keys.TryGetValue(value, out key))
            keys[value] = key = rdm.Next();
        return key;
    }
}
