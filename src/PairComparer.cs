/*
 * Orders pairs by First and breaks ties by Second; e.g. (2,5) sorts before (3,1), and (2,1) before
 * (2,5).
 */
using System;
using System.Collections.Generic;

internal class PairComparer<T> : IComparer<Pair<T>> where T : IComparable
{
	public PairComparer()
	{
	}

	public int Compare(Pair<T> x, Pair<T> y)
	{
		if(x.First.CompareTo(y.First) < 0)
        {
            return -1;
        }
			
		if(x.First.CompareTo(y.First) > 0)
        {
            return 1;
        }

		return x.Second.CompareTo(y.Second);
	}
}
