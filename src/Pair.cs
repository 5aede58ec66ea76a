/*
 * Holds two values of one type with value equality: two pairs are equal when both First and Second
 * match by Equals, and the hash XORs both hashes.
 */
using System;

public class Pair<T>
{
	public Pair(T first, T second)
	{
		this.First = first;
        this.Second = second;
	}

	public T First
	{
		get;
        set;
	}

	/// <summary>
	/// Only the constructor can set Second, while First stays publicly writable.
	/// </summary>
	public T Second { get; private set; }

	#region Object Overrides
	public override int GetHashCode()
	{
		return First.GetHashCode() ^ Second.GetHashCode();
	}

	public override bool Equals(object other)
	{
		if(other == null)
        {
            return false;
        }

		var otherPair = other as Pair<T>;
		if(otherPair == null)
        {
            return false;
        }

		return this.First.Equals(otherPair.First) && this.Second.Equals(otherPair.Second);
	}
	#endregion
}
