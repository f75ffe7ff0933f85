using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Gives a random order for Array.Sort; the results are not consistent between calls.
/// </summary>
public class RandomComparer : IComparer
{
    private static Random rdm = new Random();

    public int Compare(object x, object y)
    {
        if (rdm.Next(10) > 5)
            return -1;
        return 1;
    }
}
